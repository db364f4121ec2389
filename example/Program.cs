// Reads the JSON file named first as a tree and as a Player, logs what it read, and writes the tree, indented, to the file named second.
using Mars;
using Mars.Json;

if (args.Length < 2) {
    Console.Error.WriteLine("usage: dotnet run --project example -- <input.json> <output.json>");
    return 1;
}

string text = File.ReadAllText(args[0]);
JsonData tree = JsonData.Decode(text);
Player player = (Player)JsonData.Decode(text, typeof(Player));

UJDebug.NOTICE_MSG("{0}: {1} members ({2})", args[0], tree.Count, string.Join(", ", tree.Keys));
UJDebug.NOTICE_MSG("player {0}, level {1}, items [{2}]", player.Name, player.Level, string.Join(", ", player.Items));

tree.WriteFile(args[1]);
UJDebug.NOTICE_MSG("wrote {0}", args[1]);
return 0;

class Player
{
    [JsonSerializable("name")] public string Name;
    [JsonSerializable("level")] public int Level;
    [JsonSerializable("items")] public List<string> Items = new List<string>();
}
