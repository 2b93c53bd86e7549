namespace DiBusLib
{
    /// <summary>
    /// Register group a frame addresses; an answer carries the data type of its request.
    /// </summary>
    public enum DataType : byte
    {
        RequestResponse = 0x01,
        RequestParam = 0x02,
        SetValueWithSplitBytes = 0x03,
        Comand = 0x04,
        ResetInfo = 0x05,
        RD_PULT_FULL = 0x06,
        RD_PULT_BAT = 0x07,
        BD_BAT = 0x08,
        WR_TIME = 0x09,
        REG_PULT = 0x0A
    }
}
