/*
 * Unit tests for the fixed-capacity slot list and a length-and-angle vector helper. The list is
 * filled through callbacks that receive the new slot id.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ExUtils.Collections;
using ExUtils.Xna;
using Xunit;

public class ExUtilsTests
{
    [Fact]
    public void TDataListAddRefusesPastCapacity()
    {
        var list = new TDataList<int>(2);
        Assert.True(list.Add(id => { }));
        Assert.True(list.Add(id => { }));
        Assert.False(list.Add(id => { }));
        Assert.Equal(2, list.Count);
    }

    [Fact]
    public void TDataListForEachRemovesMatchedAndFreesTheirSlots()
    {
        var list = new TDataList<int>(4);
        for (var i = 0;i < 4;i++)
            list.Add(id => list.Data[id] = id * 10);
        // A true return removes the item, so values 0, 10, 20, 30 lose 0 and 20. That frees the
        // two slots the adds below reuse.
        list.ForEach(id => list.Data[id] % 20 == 0);
        var left = new List<int>();
        list.ForEach(id => { left.Add(list.Data[id]); });
        Assert.Equal(new[] { 10, 30 }, left);
        Assert.True(list.Add(id => { }));
        Assert.True(list.Add(id => { }));
        Assert.False(list.Add(id => { }));
    }

    [Fact]
    public void TDataListFindAndClear()
    {
        var list = new TDataList<int>(3);
        list.Add(id => list.Data[id] = 5);
        list.Add(id => list.Data[id] = 7);
        list.ForEach(id => list.Data[id] == 5);
        // Ids are not compacted after a removal, so 7 keeps id 1 even though id 0 is free.
        Assert.Equal(1, list.Find(id => list.Data[id] == 7));
        Assert.Equal(-1, list.Find(id => list.Data[id] == 9));
        list.Clear();
        Assert.Equal(0, list.Count);
        Assert.Equal(-1, list.Find(id => true));
    }

    [Fact]
    public void Vector2ExRollGivesLengthInDirection()
    {
        // Length 2 at 60 degrees gives X = 2 cos 60° = 1 and Y = 2 sin 60° ≈ 1.732.
        var v = Vector2Ex.Roll(2, MathHelper.Pi / 3);
        Assert.Equal(1, v.X, 5);
        Assert.Equal(1.7320508f, v.Y, 5);
    }
}
