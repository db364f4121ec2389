using Mars.Json;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Mars.Json.Tests;

// a class with [JsonSerializable] members of every kind the wrappers map
public class Hero
{
    /// <summary>
    /// The key is "hp", not the member name.
    /// </summary>
    [JsonSerializable("hp")] public int Health;
    [JsonSerializable] public Gear Weapon;
    [JsonSerializable] public List<int> Scores = new List<int>();
    [JsonSerializable] public Dictionary<string, int> Bag = new Dictionary<string, int>();
    [JsonSerializable] public string Name { get; set; }
    /// <summary>
    /// Hero marks its members, so unmarked ones like this are skipped.
    /// </summary>
    public int Hidden = 7;
    public int Level;
    public bool Created;

    /// <summary>
    /// The static getter and setter pair appears under the key "level".
    /// </summary>
    [JsonSerializable(typeof(int))]
    static object Get_level(ref object owner) { return ((Hero)owner).Level; }

    [JsonSerializable(typeof(int))]
    static void Set_level(ref object owner, object value) { ((Hero)owner).Level = (int)value; }

    /// <summary>
    /// Decoding builds Hero through this, which sets Created.
    /// </summary>
    [JsonSerializable]
    static Hero Create() { return new Hero { Created = true }; }
}

// a class with none marked: its public fields and read/write properties are mapped
public class Gear
{
    public string Kind;
    public double Power { get; set; }
    public int ReadOnly { get { return 1; } }
}
