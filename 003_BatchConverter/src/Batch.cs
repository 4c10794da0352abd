namespace BatchConverter {
    /// <summary>
    /// Values follow declaration order, from Dark as 0 to White as 3.
    /// </summary>
    public enum Skin {
	    Dark,
	    Medium,
        Light,
        White
    }

    /// <summary>
    /// CANCEL is 0, so a default value reads as CANCEL.
    /// </summary>
    public enum PresetOverwriteReturnCode {
        CANCEL,
        OVERWRITE,
        NO
    }
}
