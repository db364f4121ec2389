/*
 * Checks building, reading and editing a JsonData tree by hand, and the exceptions thrown when a
 * node is used as the wrong kind.
 */
using Mars.Json;
using Xunit;

namespace Mars.Json.Tests;

public class JsonDataTests
{
    [Fact]
    public void BuildsAndReadsATree() {
        JsonData root = JsonData.NewObject();
        root["name"] = "hero";
        root["hp"] = 10;
        root["rate"] = 0.5;
        root["ok"] = true;
        JsonData list = JsonData.NewArray();
        list.Add(1);
        list.Add("2");
        root["list"] = list;

        // Keys come back in insertion order.
        Assert.Equal(new[] { "name", "hp", "rate", "ok", "list" }, root.Keys);
        Assert.Equal("hero", (string)root["name"]);
        Assert.Equal(10, (int)root["hp"]);
        Assert.Equal(0.5, (double)root["rate"]);
        Assert.True((bool)root["ok"]);
        // The element stored as the string "2" casts to the int 2.
        Assert.Equal(2, (int)root["list"][1]);
        // A missing key yields null rather than throwing.
        Assert.Null(root["missing"]);

        root.Remove("ok");
        list.RemoveAt(0);
        Assert.False(root.Contains("ok"));
        Assert.Equal(4, root.Count);
        // After RemoveAt(0), the string "2" moves down to index 0.
        Assert.Equal("2", (string)list[0]);
    }

    [Fact]
    public void WrongUseThrows() {
        JsonData list = JsonData.NewArray();
        list.Add(1);
        Assert.Throws<IndexOutOfRangeException>(() => list[1]);
        // Count on a number, an int cast of non-numeric text and a string key on an array each
        // throw InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => ((JsonData)5).Count);
        Assert.Throws<InvalidOperationException>(() => (int)(JsonData)"abc");
        Assert.Throws<InvalidOperationException>(() => list["key"]);
    }
}
