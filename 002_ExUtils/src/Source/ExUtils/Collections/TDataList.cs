/*
 * Fixed-capacity pool that hands out slot indices into Data, keeping free and used slots in two
 * circular doubly linked lists threaded through Info. Add moves the first free slot to the end of
 * the used list and lets the caller fill it through the callback. The predicate ForEach is the
 * only way to remove a slot, and it moves the slot back to the end of the free list. Walks use a
 * snapshot of used ids, so items added during a walk are not visited by it.
 */
using System;

namespace ExUtils.Collections
{
    /// <summary>
    /// ゲームで必要とされる機能を提供する動的配列。
    /// 末尾へ要素を追加と任意個所の要素の削除が特徴的な動的配列。
    /// </summary>
    public class TDataList<T>
    {
        public int Count { get; private set; }

        /// <summary>
        /// Equals the capacity given to the constructor, because the free-list sentinel sits at
        /// that index.
        /// </summary>
        public int Capacity { get { return FreeItemHead; } }

        public T[] Data;

        /// <summary>
        /// Length capacity + 2: slots 0..capacity-1, then the free-list sentinel at capacity and
        /// the used-list sentinel at capacity + 1.
        /// </summary>
        private TInfo[] Info;

        private readonly int FreeItemHead;

        private readonly int UsedItemHead;


        public TDataList(int capacity)
        {
            Data = new T[capacity];
            Info = new TInfo[capacity + 2];
            FreeItemHead = capacity;
            UsedItemHead = capacity + 1;
            Clear();
        }

        /// <summary>
        /// クリアする
        /// </summary>
        public void Clear()
        {
            // Chains 0..capacity in order, and the two lines after close it into the free ring;
            // with capacity 3 the ring is 3→0→1→2→3.
            for (var i = 0;i <= FreeItemHead;i++)
            {
                Info[i].State = TState.Free;
                Info[i].Next = i + 1;
                Info[i].Prev = i - 1;
            }
            Info[0].Prev = FreeItemHead;
            Info[FreeItemHead].Next = 0;
            // The used ring is empty when its sentinel points at itself.
            Info[UsedItemHead].Next = UsedItemHead;
            Info[UsedItemHead].Prev = UsedItemHead;
            Count = 0;
        }
        public bool Add(Action<int> action)
        {
            // The free ring holds only its sentinel, so the pool is full.
            if (Info[FreeItemHead].Next == FreeItemHead)
                return false;
            var id = Info[FreeItemHead].Next;
            DetachItem(id);
            // Appending after the used tail keeps iteration in insertion order.
            AttachItem(id, Info[UsedItemHead].Prev);
            Info[id].State = TState.Used;
            Count += 1;
            // Runs after the slot is linked and counted, so the callback can fill Data[id].
            action(id);
            return true;
        }


        /// <summary>
        /// 格納されている要素ごとに指定されたアクションを実行する
        /// </summary>
        public void ForEach(Action<int> action)
        {
            Array.ForEach(UsedIdList(), (id) =>
                {
                    action(id);
                });
        }

        /// <summary>
        /// 述語を実行する
        /// <para>述語はインデックスを取る</para>
        /// <para>述語が<see langword="true"/>を返す場合は削除を行う</para>
        /// </summary>
        public void ForEach(Predicate<int> predicate)
        {
            var ids = UsedIdList();
            Array.ForEach(ids, (id) =>
            {
                if (predicate(id))
                {
                    // Marking first means every predicate runs before any slot is unlinked.
                    Info[id].State = TState.Removing;
                }
            });
            Array.ForEach(ids, (id) =>
            {
                if (Info[id].State == TState.Removing)
                {
                    Remove(id);
                }
            });
        }
        

        /// <summary>
        /// マッチするものを検索して、見つかったインデックスを返す
        /// </summary>
        public int Find(Predicate<int> match)
        {
            var ret = -1;
            var ids = UsedIdList();
            for (var i = 0;i < ids.Length;i++)
            {
                if (match(ids[i]))
                {
                    ret = ids[i];
                    break;
                }
                
            }
            return ret;
        }

        
        private int[] UsedIdList()
        {
            var ids = new int[Count];
            var current = UsedItemHead;
            // Follows exactly Count links from the used sentinel, so Count must equal the used
            // ring length.
            for (var i = 0;i < Count;i++)
            {
                current = Info[current].Next;
                ids[i] = current;
            }
            return ids;
        }

        private void Remove(int id)
        {
            DetachItem(id);
            // Freed slots go to the free tail: with capacity 3, adding ids 0 and 1 and then
            // removing 0 leaves 3→2→0, so the next Add gets 2. Data[id] keeps its old value.
            AttachItem(id, Info[FreeItemHead].Prev);
            Info[id].State = TState.Free;
            Count -= 1;
        }

        private void DetachItem(int id)
        {
            // Joins the neighbours; id's own links stay stale until AttachItem overwrites them.
            var next = Info[id].Next;
            var prev = Info[id].Prev;
            Info[prev].Next = next;
            Info[next].Prev = prev;
        }

        private void AttachItem(int id, int prev)
        {
            // Inserts id between prev and prev's current next.
            var next = Info[prev].Next;
            Info[prev].Next = id;
            Info[next].Prev = id;
            Info[id].Next = next;
            Info[id].Prev = prev;
        }

        enum TState
        {
            Free,
            Used,
            Removing
        }
        private struct TInfo
        {
            public TState State;
            public int Next;
            public int Prev;
        }
    }
}
