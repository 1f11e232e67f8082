// Stand-in for Unity's LayerMask (UnityEngine): an int bit mask; layer names come from ProjectSettings/TagManager.asset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;
        static List<string> names;

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };

        public static int NameToLayer(string layerName)
        {
            if (names == null)
            {
                names = new List<string>();
                var path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
                bool on = false;
                // Without the file, every name gives -1 here, even Default, for which Unity gives
                // 0.
                foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                {
                    if (on && !line.StartsWith("  -")) break;
                    if (on) names.Add(line.Substring(3).Trim());
                    on |= line.TrimEnd() == "  layers:";
                }
            }
            return names.IndexOf(layerName);
        }
    }
}
