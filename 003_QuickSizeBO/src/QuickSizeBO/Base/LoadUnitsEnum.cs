namespace QuickSizeBO
{
    /// <summary>
    /// Load units; each name is the load_unit_name of the database
    /// </summary>
    public enum LoadUnitsEnum
    {
        /// <summary>
        /// Renaming a member breaks its match with the database load_unit_name.
        /// </summary>
        KW,
        KVA,
        AMPS,
        DC_VOLTAGE,
        HP,
        KWE,
        KWM,
        BTU_HR,
        TONS
    }
}
