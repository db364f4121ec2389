/*
 * Checks that a hand-built tree and plain objects encode to compact or tab-indented JSON through
 * ToJson, Encode, ToString and WriteFile, with Tree building the fixture that both expected
 * strings describe.
 */
using System.Globalization;
using Mars.Json;
using Xunit;

namespace Mars.Json.Tests;

public class EncodeTests
{
    const string Compact = "{\"a\":1,\"b\":[true,\"x\\\"\\\\\\n\\t\\u0001\"],\"c\":null,\"d\":1.5,\"g\":-2,\"e\":{},\"f\":[]}";
    /// <summary>
    /// Indented form puts one tab per level and ": " after each key, while an empty object or array
    /// stays on one line as {} or [].
    /// </summary>
    const string Indented = "{\n\t\"a\": 1,\n\t\"b\": [\n\t\ttrue,\n\t\t\"x\\\"\\\\\\n\\t\\u0001\"\n\t],\n\t\"c\": null,\n\t\"d\": 1.5,\n\t\"g\": -2,\n\t\"e\": {},\n\t\"f\": []\n}";

    static JsonData Tree() {
        JsonData jd = JsonData.NewObject();
        jd["a"] = 1;
        jd["b"] = JsonData.NewArray();
        jd["b"].Add(true);
        jd["b"].Add("x\"\\\n\t\u0001");
        jd["c"] = null;
        jd["d"] = 1.5;
        jd["g"] = -2;
        jd["e"] = JsonData.NewObject();
        jd["f"] = JsonData.NewArray();
        return jd;
    }

    [Fact]
    public void EncodesATreeCompactOrIndented() {
        // Under Swedish culture, 1.5 must still be written with a point.
        CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
        JsonData jd = Tree();
        Assert.Equal(Compact, jd.ToJson());
        Assert.Equal(Compact, JsonData.Encode(jd));
        Assert.Equal(Compact, jd.ToString());
        Assert.Equal("[true,\"x\\\"\\\\\\n\\t\\u0001\"]", jd["b"].ToString());
        // Passing false to Encode selects the indented form, while the default is compact.
        Assert.Equal(Indented, JsonData.Encode(jd, false));
        // An integer leaf node has no JSON text of its own, so ToJson throws.
        Assert.Throws<InvalidOperationException>(() => jd["a"].ToJson());
    }

    [Fact]
    public void EncodesAnObject() {
        Hero hero = new Hero { Health = 9, Name = "Ann", Level = 2, Weapon = new Gear { Kind = "axe", Power = 0.25 } };
        hero.Scores.Add(4);
        hero.Bag["gold"] = 5;
        // The expected order puts the fields first (hp, Weapon, Scores, Bag), then the Name
        // property, then level from the accessor methods.
        Assert.Equal("{\"hp\":9,\"Weapon\":{\"Kind\":\"axe\",\"Power\":0.25},\"Scores\":[4],\"Bag\":{\"gold\":5},\"Name\":\"Ann\",\"level\":2}",
            JsonData.Encode((object)hero));
        // The float 1.5f is written as 1.5 and the enum value Tuesday as its number, 2.
        Assert.Equal("[\n\t1.5,\n\tnull,\n\t\"s\",\n\t2\n]", JsonData.Encode(new object[] { 1.5f, null, "s", DayOfWeek.Tuesday }, false));
    }

    [Fact]
    public void WritesATreeToAFile() {
        string path = Path.GetTempFileName();
        try {
            Tree().WriteFile(path);
            Assert.Equal(Indented, File.ReadAllText(path));
            // WriteFile is indented by default, and true makes it compact, which is the opposite
            // sense of Encode's flag.
            Tree().WriteFile(path, true);
            Assert.Equal(Compact, File.ReadAllText(path));
        } finally {
            File.Delete(path);
        }
    }
}
