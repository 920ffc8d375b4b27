/*
 * Loads assets of one type through a ContentManager and exposes them by their position in the name
 * array.
 */
using Microsoft.Xna.Framework.Content;

namespace ExUtils.Xna
{
    public class TContentList<T>
    {
        public T this[int id]
        {
            get { return Items[id]; }
            set { Items[id] = value; }
        }

        private T[] Items;

        private ContentManager Content;

        public TContentList(ContentManager content)
        {
            Content = content;
        }

        public void Load(string[] assetNameList)
        {
            // Each Load replaces the whole array, and Load must run before the indexer is used.
            Items = new T[assetNameList.Length];
            for (var i = 0;i < assetNameList.Length;i++)
            {
                Items[i] = Content.Load<T>(assetNameList[i]);
            }
        }
    }
}
