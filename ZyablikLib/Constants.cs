namespace ZyablikLib
{
    public static class Constants
    {
        // Константы команд для управления СБРС
        public static byte[] CmdReset { get { return cmdReset; } }
        static byte[] cmdReset = new byte[] { 22, 1 };

        // Сбросить весь архив
        public static byte[] CmdResetArchive { get { return cmdResetArchive; } }
        static byte[] cmdResetArchive = new byte[] { 22, 2 };

        // Установить указатель в начало в EEPROM
        public static byte[] CmdResetArchivePionter { get { return cmdResetArchivePointer; } }
        static byte[] cmdResetArchivePointer = new byte[] { 22, 4 };

        public const int EEPROMSize = 16250;
        public const int EEPROMRecordSize = 18;
    }
}
