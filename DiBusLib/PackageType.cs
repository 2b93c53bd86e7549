namespace DiBusLib
{
    /// <summary>
    /// Kind of a DiBus frame. ReadCommand asks for a register and is answered with Response
    /// carrying its typed values; every other kind sent by the master writes and is confirmed by
    /// a Response holding the checksum of the frame it confirms.
    /// </summary>
    public enum PackageType : byte
    {
        Request = 0x01,
        MasterSendData = 0x02,
        ReadCommand = 0x03,
        WriteCommand = 0x04,
        DeviceDetectionRequest = 0x05,
        Response = 0x80
    }
}
