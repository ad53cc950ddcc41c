// Stand-in for Zusi 3's TCP server: the script it plays to a connected client.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ZusiSim;

/// <summary>
/// One step per line; '#' starts a comment.
///   ftd ITEMS      DATA_FTD (2.0A) with these items
///   op ITEMS       DATA_OPERATION (2.0B)
///   prog ITEMS     DATA_PROG (2.0C)
///   pause MS       wait
///   drop           close the connection; the next client continues after this line
/// ITEMS: ID=TYPE:VALUE (attribute) or ID{ITEMS} (node); ID decimal or 0x hex.
/// TYPE: b byte, sb shortint, w word, i smallint, int integer, u cardinal, f single, d double,
/// s string (cp1252, "quoted" if it has spaces), file (the bytes of a file beside the script).
/// </summary>
public sealed class SimScript
{
    public sealed record Step(string Line, string Kind, SimNode Message, int Millis);

    public List<Step> Steps { get; } = new();

    public static SimScript Load(string file) => Parse(File.ReadAllLines(file), Path.GetDirectoryName(Path.GetFullPath(file)));

    public static SimScript Parse(IEnumerable<string> lines, string baseDir)
    {
        var script = new SimScript();
        foreach (var raw in lines)
        {
            var line = raw.Trim();
            if (line.Length == 0 || line[0] == '#')
                continue;
            int sp = line.IndexOf(' ');
            var kind = sp < 0 ? line : line[..sp];
            var rest = sp < 0 ? "" : line[(sp + 1)..];
            switch (kind)
            {
                case "ftd":
                case "op":
                case "prog":
                    int pos = 0;
                    var items = new Reader(rest, baseDir).Items(ref pos);
                    var cmd = kind == "ftd" ? 0x0A : kind == "op" ? 0x0B : 0x0C;
                    script.Steps.Add(new Step(line, kind, new SimNode(2, [new SimNode(cmd, items)]), 0));
                    break;
                case "pause":
                    script.Steps.Add(new Step(line, kind, null, int.Parse(rest.Trim())));
                    break;
                case "drop":
                    script.Steps.Add(new Step(line, kind, null, 0));
                    break;
                default:
                    throw new FormatException($"unknown script step: {line}");
            }
        }
        return script;
    }

    /// <summary>A message 2{ITEMS} (Fahrpult root) written in the script's item notation.</summary>
    public static SimNode Message(string items, string baseDir = ".")
    {
        int pos = 0;
        return new SimNode(2, new Reader(items, baseDir).Items(ref pos));
    }

    private sealed class Reader(string text, string baseDir)
    {
        public List<SimNode> Items(ref int pos)
        {
            var list = new List<SimNode>();
            while (true)
            {
                Skip(ref pos);
                if (pos >= text.Length || text[pos] == '}')
                    return list;
                int id = ParseId(Token(ref pos, "={"));
                if (text[pos++] == '{')
                {
                    list.Add(new SimNode(id, Items(ref pos)));
                    if (pos >= text.Length || text[pos++] != '}')
                        throw new FormatException($"missing '}}' in: {text}");
                    continue;
                }
                var type = Token(ref pos, ":");
                pos++;
                string value;
                if (pos < text.Length && text[pos] == '"')
                {
                    int end = text.IndexOf('"', pos + 1);
                    value = text[(pos + 1)..end];
                    pos = end + 1;
                }
                else
                    value = Token(ref pos, " }");
                list.Add(new SimNode(id, Value(type, value)));
            }
        }

        private void Skip(ref int pos)
        {
            while (pos < text.Length && text[pos] == ' ')
                pos++;
        }

        private string Token(ref int pos, string stops)
        {
            int start = pos;
            while (pos < text.Length && stops.IndexOf(text[pos]) < 0)
                pos++;
            if (pos >= text.Length && stops != " }")
                throw new FormatException($"expected one of '{stops}' in: {text}");
            return text[start..pos];
        }

        private static int ParseId(string s) => s.StartsWith("0x")
            ? int.Parse(s[2..], NumberStyles.HexNumber) : int.Parse(s);

        private byte[] Value(string type, string v)
        {
            var inv = CultureInfo.InvariantCulture;
            return type switch
            {
                "b" => [byte.Parse(v)],
                "sb" => [(byte)sbyte.Parse(v)],
                "w" => BitConverter.GetBytes((ushort)ParseId(v)),
                "i" => BitConverter.GetBytes(short.Parse(v)),
                "int" => BitConverter.GetBytes(int.Parse(v)),
                "u" => BitConverter.GetBytes(uint.Parse(v)),
                "f" => BitConverter.GetBytes(float.Parse(v, inv)),
                "d" => BitConverter.GetBytes(double.Parse(v, inv)),
                "s" => SimNode.Text1252.GetBytes(v),
                "file" => File.ReadAllBytes(Path.Combine(baseDir, v)),
                _ => throw new FormatException($"unknown type '{type}' in: {text}"),
            };
        }
    }
}
