// Part of the host stand-in (see Program.cs): a small fixed inventory of effects (with presets) and
// renderers (with an extension and templates), and the host's list objects.
using System;
using System.Collections.Generic;
using System.Text;
using ZaltaRen;

namespace ZaltaRenHost
{
    public class FileHostList : List<ISfFileHost>, ISfFileHostList { public IEnumVARIANT _NewEnum { get { return new SfEnumVariant(this); } } }
    public class EffectList : List<ISfGenericEffect>, ISfEffectList { public IEnumVARIANT _NewEnum { get { return new SfEnumVariant(this); } } }
    public class RendererList : List<ISfRenderer>, ISfRendererList { public IEnumVARIANT _NewEnum { get { return new SfEnumVariant(this); } } }
    public class PresetList : List<ISfGenericPreset>, ISfPresetList { public IEnumVARIANT _NewEnum { get { return new SfEnumVariant(this); } } }
    public class DropList : List<object>, ISfDropList { public IEnumVARIANT _NewEnum { get { return new SfEnumVariant(this); } } }

    public static class Inventory
    {
        /// <summary>
        /// Fixed inventory: unlike the host, which lists what is installed, the effects and their
        /// presets are always these, whatever is on the machine.
        /// </summary>
        public static readonly EffectList Effects = new EffectList
        {
            new Effect(1, "Normalize", "[Sys] Normalize to -0.1 dB", "[Sys] Normalize RMS to -16 dB"),
            new Effect(2, "Volume", "[Sys] -6 dB", "[Sys] +3 dB"),
            new Effect(3, "Export Size", "[Sys] 44,100 Hz", "[Sys] 48,000 Hz"),
            new Effect(4, "Bitdepth converter", "[Sys] 16 bit", "[Sys] 24 bit"),
            new Effect(5, "Bit-Depth Converter", "[Sys] 16 bit", "[Sys] 32 bit float"),
            new Effect(6, "Bit-Depth Converter", "[Sys] 8 bit"),
            new Effect(7, "Mute") { HasSettings = false },
            new Effect(8, "Reverb Studio", "[Sys] Hall") { IsUpsell = true },
            new Effect(9, "Pitch Editor (ARA, 64 Bit)", "[Sys] Default") { IsVST = true },
        };

        public static readonly RendererList Renderers = new RendererList
        {
            new Renderer(1, "Wave (Microsoft)", "wav", "44,100 Hz, 16 Bit, Stereo, PCM", "48,000 Hz, 24 Bit, Stereo, PCM"),
            new Renderer(2, "MP3 Audio", "mp3", "320 Kbps, CD Transparent Audio Quality", "128 Kbps, CD Quality Audio"),
            new Renderer(3, "FLAC Audio", "flac", "44,100 Hz, 16 Bit, Stereo"),
            new Renderer(4, "AIFF", "aif", "44,100 Hz, 16 Bit, Stereo"),
            new Renderer(5, "Surround Master", "sur", "5.1") { IsUpsell = true },
            new Renderer(6, "DLS Instrument", "dls", "Default") { IsInstrument = true },
        };

        internal static string MakeGuid(int kind, int id)
        {
            return "{" + string.Format("5A17A000-{0:X4}-4000-8000-{1:X12}", kind, id) + "}";
        }

        internal static PresetList MakePresets(object owner, string[] names)
        {
            PresetList list = new PresetList();
            foreach (string name in names)
            {
                SfGenericPreset preset = new SfGenericPreset();
                preset.Name = name;
                preset.Owner = owner;
                // A preset's Bytes are the UTF-8 bytes of its name, not settings data that an
                // effect or renderer could use.
                preset.Bytes = Encoding.UTF8.GetBytes(name);
                list.Add(preset);
            }
            return list;
        }

        /// <summary>
        /// A preset by name (with or without "[Sys] ") or by index; null when there is none.
        /// </summary>
        internal static ISfGenericPreset Find(PresetList list, object nameOrIndex)
        {
            if (nameOrIndex is int)
                return ((int)nameOrIndex < list.Count) ? list[(int)nameOrIndex] : null;
            string name = nameOrIndex as string;
            return list.Find(p => p.Name == name || p.Name == "[Sys] " + name);
        }
    }

    public class Effect : ISfGenericEffect
    {
        public Effect(int id, string name, params string[] presets)
        {
            Name = name;
            Guid = Inventory.MakeGuid(1, id);
            HasSettings = true;
            Presets = Inventory.MakePresets(this, presets);
        }

        public string Name { get; private set; }
        public string Guid { get; private set; }
        public object Tag { get; set; }
        public bool IsBuiltIn { get { return !IsVST; } }
        public bool IsUpsell { get; set; }
        public bool IsDirectX { get { return false; } }
        public bool IsVST { get; set; }
        public bool IsAutomatable { get { return false; } }
        public bool IsChain { get { return false; } }
        public bool HasSettings { get; set; }
        public bool HasDialog { get { return HasSettings; } }
        public ISfPresetList Presets { get; private set; }
        public ISfGenericPreset GetPreset(object szPresetNameOrIndex) { return Inventory.Find((PresetList)Presets, szPresetNameOrIndex); }
        public ISfGenericPreset ChoosePreset(IntPtr hwnd, object vInitialNameOrData) { throw new NotImplementedException("The host stand-in has no effect dialogs."); }
    }

    public class Renderer : ISfRenderer
    {
        public Renderer(int id, string name, string extension, params string[] templates)
        {
            Name = name;
            Extension = extension;
            Guid = Inventory.MakeGuid(2, id);
            Templates = Inventory.MakePresets(this, templates);
        }

        public string Name { get; private set; }
        public string Extension { get; private set; }
        public string Guid { get; private set; }
        public object Tag { get; set; }
        public bool IsUpsell { get; set; }
        public bool IsInstrument { get; set; }
        public ISfPresetList Templates { get; private set; }
        public ISfGenericPreset GetTemplate(object vPresetNameOrIndex) { return Inventory.Find((PresetList)Templates, vPresetNameOrIndex); }
        public ISfGenericPreset ChooseTemplate(IntPtr hwnd, object vInitialNameOrData) { throw new NotImplementedException("The host stand-in has no renderer dialogs."); }
    }
}
