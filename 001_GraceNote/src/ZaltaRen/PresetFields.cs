/*
 * Wraps a preset's data bytes in one class per effect kind. Each class can only be created through
 * its static FromPreset, which hands the preset to the shared protected base constructor. A null
 * preset, or a preset whose Bytes is null, produces an empty array rather than null.
 */
namespace ZaltaRen
{
    using System;
    using System.Runtime.InteropServices;

    // The host's preset field layouts are not known here: each Fields_ class keeps a copy of the
    // preset's data and nothing more.
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
    public class PresetFieldsData
    {
        /// <summary>
        /// This is never null, because the constructor substitutes an empty array.
        /// </summary>
        private byte[] m_abData;

        /// <summary>
        /// The constructor clones the preset's array, so later writes into the preset's own array
        /// do not reach this object.
        /// </summary>
        protected PresetFieldsData(ISfGenericPreset preset)
        {
            m_abData = (null == preset || null == preset.Bytes) ? new byte[0] : (byte[])preset.Bytes.Clone();
        }

        /// <summary>
        /// Returns the held array itself rather than a new copy, so a caller that writes into it
        /// changes this object's data.
        /// </summary>
        public byte[] Bytes { get { return m_abData; } }
    }

    public class Fields_GraphicFade : PresetFieldsData
    {
        private Fields_GraphicFade(ISfGenericPreset preset) : base(preset) { }
        /// <summary>
        /// The constructor is private, so this factory is the only way to build the class; the
        /// other Fields_ classes below follow the same pattern.
        /// </summary>
        public static Fields_GraphicFade FromPreset(ISfGenericPreset preset) { return new Fields_GraphicFade(preset); }
    }

    public class Fields_TimeStretch : PresetFieldsData
    {
        private Fields_TimeStretch(ISfGenericPreset preset) : base(preset) { }
        public static Fields_TimeStretch FromPreset(ISfGenericPreset preset) { return new Fields_TimeStretch(preset); }
    }

    public class Fields_Normalize : PresetFieldsData
    {
        private Fields_Normalize(ISfGenericPreset preset) : base(preset) { }
        public static Fields_Normalize FromPreset(ISfGenericPreset preset) { return new Fields_Normalize(preset); }
    }

    public class Fields_Resample : PresetFieldsData
    {
        private Fields_Resample(ISfGenericPreset preset) : base(preset) { }
        public static Fields_Resample FromPreset(ISfGenericPreset preset) { return new Fields_Resample(preset); }
    }

    public class Fields_BitDepthConverter : PresetFieldsData
    {
        private Fields_BitDepthConverter(ISfGenericPreset preset) : base(preset) { }
        public static Fields_BitDepthConverter FromPreset(ISfGenericPreset preset) { return new Fields_BitDepthConverter(preset); }
    }

    public class Fields_ChannelConverter : PresetFieldsData
    {
        private Fields_ChannelConverter(ISfGenericPreset preset) : base(preset) { }
        public static Fields_ChannelConverter FromPreset(ISfGenericPreset preset) { return new Fields_ChannelConverter(preset); }
    }

    public class Fields_DCOffset : PresetFieldsData
    {
        private Fields_DCOffset(ISfGenericPreset preset) : base(preset) { }
        public static Fields_DCOffset FromPreset(ISfGenericPreset preset) { return new Fields_DCOffset(preset); }
    }

    public class Fields_AutoTrimCrop : PresetFieldsData
    {
        private Fields_AutoTrimCrop(ISfGenericPreset preset) : base(preset) { }
        public static Fields_AutoTrimCrop FromPreset(ISfGenericPreset preset) { return new Fields_AutoTrimCrop(preset); }
    }
}
