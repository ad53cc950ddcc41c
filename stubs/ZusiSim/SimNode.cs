// Stand-in for Zusi 3's TCP server: the message tree and its wire format, read and written here
// with its own few lines (not with ZusiFahrpultLib), so the library is checked against an independent peer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ZusiSim;

/// <summary>
/// A node (Data == null) or an attribute of a message. Wire: node = int32 0, int16 id, children,
/// int32 -1; attribute = int32 length (2 + data), int16 id, data. Little-endian.
/// </summary>
public sealed class SimNode
{
    public static readonly Encoding Text1252;

    static SimNode()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Text1252 = Encoding.GetEncoding(1252);
    }

    public int Id { get; }
    public byte[] Data { get; }
    public List<SimNode> Children { get; } = new();

    public SimNode(int id, IEnumerable<SimNode> children)
    {
        Id = id;
        Children.AddRange(children);
    }

    public SimNode(int id, byte[] data)
    {
        Id = id;
        Data = data;
    }

    /// <summary>The child with this id path below this node, or null.</summary>
    public SimNode Find(params int[] path)
    {
        var n = this;
        foreach (var id in path)
            if ((n = n?.Children.FirstOrDefault(c => c.Id == id)) == null)
                break;
        return n;
    }

    public byte Byte => Data[0];
    public ushort Word => BitConverter.ToUInt16(Data);
    public short Smallint => BitConverter.ToInt16(Data);
    public float Single => BitConverter.ToSingle(Data);
    public string Text => Text1252.GetString(Data);

    public void Write(BinaryWriter w)
    {
        if (Data != null)
        {
            w.Write(Data.Length + 2);
            w.Write((short)Id);
            w.Write(Data);
            return;
        }
        w.Write(0);
        w.Write((short)Id);
        foreach (var c in Children)
            c.Write(w);
        w.Write(-1);
    }

    public byte[] ToBytes()
    {
        var ms = new MemoryStream();
        using (var w = new BinaryWriter(ms))
            Write(w);
        return ms.ToArray();
    }

    /// <summary>Reads one top-level message; EndOfStreamException when the peer has closed.</summary>
    public static SimNode Read(BinaryReader r)
    {
        if (r.ReadInt32() != 0)
            throw new InvalidDataException("a message must start with a node");
        return ReadNode(r, r.ReadUInt16());
    }

    private static SimNode ReadNode(BinaryReader r, int id)
    {
        var children = new List<SimNode>();
        for (int len; (len = r.ReadInt32()) != -1;)
        {
            if (len == 0)
                children.Add(ReadNode(r, r.ReadUInt16()));
            else if (len >= 2)
                children.Add(new SimNode(r.ReadUInt16(), r.ReadBytes(len - 2)));
            else
                throw new InvalidDataException($"attribute length {len}");
        }
        return new SimNode(id, children);
    }

    /// <summary>Prints the tree with the protocol's names, one item per line.</summary>
    public void Print(TextWriter w, string prefix)
    {
        var sb = new StringBuilder();
        Print(sb, "", 0);
        foreach (var line in sb.ToString().TrimEnd().Split('\n'))
            w.WriteLine(prefix + line);
    }

    private void Print(StringBuilder sb, string parentPath, int indent)
    {
        var path = parentPath.Length == 0 ? $"{Id:X}" : $"{parentPath}.{Id:X}";
        Names.TryGetValue(path, out var name);
        sb.Append(' ', indent * 3).Append($"{Id:X4}");
        if (name != null)
            sb.Append(' ').Append(name.TrimStart('$'));
        if (Data == null)
        {
            sb.Append('\n');
            foreach (var c in Children)
                c.Print(sb, path, indent + 1);
            return;
        }
        sb.Append(": ").Append(Decode(name != null && name[0] == '$')).Append('\n');
    }

    private string Decode(bool isText)
    {
        var inv = CultureInfo.InvariantCulture;
        if (isText || (Data.Length > 8 && Data.Length <= 200 && Data.All(b => b >= 0x20 || b == 9)))
            return $"\"{Text}\"";
        switch (Data.Length)
        {
            case 0: return "(empty)";
            case 1: return $"{Data[0]}";
            case 2: return $"{Smallint}";
            case 4: return $"{Single.ToString(inv)} ({BitConverter.ToInt32(Data)})";
            case 8: return BitConverter.ToDouble(Data).ToString(inv);
            default: return $"{Data.Length} bytes: {Convert.ToHexString(Data, 0, Math.Min(16, Data.Length))}…";
        }
    }

    /// <summary>Protocol names by hex path; a leading '$' marks a string attribute.</summary>
    private static readonly Dictionary<string, string> Names = new()
    {
        ["1"] = "Verbindungsaufbau", ["1.1"] = "HELLO", ["1.1.1"] = "Protokollversion", ["1.1.2"] = "Client-Typ",
        ["1.1.3"] = "$Client-Name", ["1.1.4"] = "$Client-Version",
        ["1.2"] = "ACK_HELLO", ["1.2.1"] = "$Zusi-Version", ["1.2.2"] = "$Verbindungsinfo", ["1.2.3"] = "Ergebnis",
        ["2"] = "Fahrpult", ["2.3"] = "NEEDED_DATA", ["2.3.A"] = "Führerstandsanzeigen", ["2.3.B"] = "Bedienung",
        ["2.3.C"] = "Programmdaten", ["2.3.A.1"] = "Id", ["2.3.C.1"] = "Id",
        ["2.4"] = "ACK_NEEDED_DATA", ["2.4.1"] = "Ergebnis",
        ["2.A"] = "DATA_FTD", ["2.B"] = "DATA_OPERATION", ["2.C"] = "DATA_PROG", ["2.C.1"] = "$Zugdatei",
        ["2.10A"] = "INPUT", ["2.10A.1"] = "Tastatureingabe", ["2.10A.1.1"] = "Tastaturzuordnung",
        ["2.10A.1.2"] = "Tastaturkommando", ["2.10A.1.3"] = "Tastaturaktion", ["2.10A.1.4"] = "Schalterposition",
        ["2.10A.1.5"] = "Parameter", ["2.10A.2"] = "Zugbeeinflussung einstellen", ["2.10A.2.2"] = "Indusi/LZB",
        ["2.10A.3"] = "Zugfunk", ["2.10A.3.1"] = "Notruf", ["2.10A.4"] = "Sifa",
        ["2.10A.D"] = "Bremszettel (Datei)", ["2.10A.E"] = "Wagenliste (Datei)", ["2.10A.F"] = "La (Datei)",
        ["2.10A.10"] = "Streckenbuch (Datei)", ["2.10A.11"] = "Ersatzfahrplan (Datei)",
        ["2.10B"] = "CONTROL", ["2.10B.1"] = "Pause", ["2.10B.2"] = "Neustart", ["2.10B.2.1"] = "$Zugnummer",
        ["2.10B.3"] = "Zug starten", ["2.10B.3.1"] = "$Zugnummer", ["2.10B.3.2"] = "$Dateiname", ["2.10B.4"] = "Beenden",
        ["2.10B.5"] = "Fahrplan neu starten", ["2.10B.6"] = "Zug auswählen", ["2.10B.6.1"] = "$Zugnummer",
        ["2.10B.7"] = "Zeitsprung", ["2.10B.8"] = "Zeitraffer", ["2.10B.D"] = "Blickpunkt Standard",
    };
}
