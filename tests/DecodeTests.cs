/*
 * Checks that JsonData.Decode builds a tree of typed nodes from JSON text, reports malformed text
 * with a FormatException that names a position, and fills a typed object through Hero's marked
 * members, accessor methods and factory.
 */
using System.Globalization;
using Mars.Json;
using Xunit;

namespace Mars.Json.Tests;

public class DecodeTests
{
    [Fact]
    public void DecodesATree() {
        // Swedish culture writes decimals with a comma, so reading 2.5e1 and 0.5 correctly shows
        // that parsing ignores the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("sv-SE");
        // 1234567890123 is beyond the int range, so it must decode as a wider integer and still
        // read back exactly as a long.
        JsonData jd = JsonData.Decode(" { \"s\" : \"a\\\"\\\\\\/\\b\\f\\n\\r\\t\\u00e9\\u4E2D\",\n\t\"i\": -12, \"big\": 1234567890123, \"f\": 2.5e1, \"g\": 0.5,"
            + " \"t\": true, \"n\": null, \"a\": [1, [], {}], \"o\": {\"k\": false} } ");

        Assert.Equal("a\"\\/\b\f\n\r\t\u00e9\u4e2d", (string)jd["s"]);
        Assert.True(jd["i"].IsInteger);
        Assert.Equal(-12L, (long)jd["i"]);
        Assert.Equal(1234567890123L, (long)jd["big"]);
        // The exponent makes this a float node even though its value, 25, is whole.
        Assert.True(jd["f"].IsFloat);
        Assert.Equal(25.0, (double)jd["f"]);
        Assert.Equal(0.5, (double)jd["g"]);
        Assert.True((bool)jd["t"]);
        // A JSON null keeps its key, so Contains is true while the member reads back as null.
        Assert.True(jd.Contains("n"));
        Assert.Null(jd["n"]);
        Assert.Equal(3, jd["a"].Count);
        Assert.True(jd["a"][1].IsArray);
        Assert.True(jd["a"][2].IsObject);
        Assert.False((bool)jd["o"]["k"]);
    }

    [Theory]
    [InlineData("{\"a\":1")]
    [InlineData("[1,2")]
    [InlineData("\"abc")]
    [InlineData("{\"a\" 1}")]
    [InlineData("[1 2]")]
    [InlineData("{\"a\":}")]
    [InlineData("nul")]
    [InlineData("[1] x")]
    [InlineData("\"\\u12\"")]
    public void MalformedTextFailsWithItsPosition(string text) {
        FormatException e = Assert.Throws<FormatException>(() => JsonData.Decode(text));
        Assert.Contains("position", e.Message);
    }

    [Fact]
    public void DecodesIntoAType() {
        // The string "12" converts into the int Health, "level" goes through Set_level, and the
        // unmarked Hidden and the unmatched "unknown" are skipped, so Hidden keeps its 7.
        Hero hero = (Hero)JsonData.Decode("{\"hp\": \"12\", \"Name\": \"Ann\", \"level\": 3, \"Hidden\": 1, \"unknown\": 2,"
            + " \"Weapon\": {\"Kind\": \"axe\", \"Power\": 2.5},"
            + " \"Scores\": [1, 2], \"Bag\": {\"gold\": 5}}", typeof(Hero));

        // Created is true only when the instance comes from the marked Create factory.
        Assert.True(hero.Created);
        Assert.Equal(12, hero.Health);
        Assert.Equal("Ann", hero.Name);
        Assert.Equal(3, hero.Level);
        Assert.Equal(7, hero.Hidden);
        Assert.Equal("axe", hero.Weapon.Kind);
        Assert.Equal(2.5, hero.Weapon.Power);
        Assert.Equal(new List<int> { 1, 2 }, hero.Scores);
        Assert.Equal(5, hero.Bag["gold"]);
        Assert.Null(((Hero)JsonData.Decode("{\"Weapon\": null}", typeof(Hero))).Weapon);
    }

    [Fact]
    public void TextThatIsNoNumberFailsIntoAnInt() {
        // "12" converts above, but "abc" is no number and throws instead.
        Assert.Throws<InvalidOperationException>(() => JsonData.Decode("{\"hp\": \"abc\"}", typeof(Hero)));
    }
}
