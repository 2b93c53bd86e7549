using DiBusLib;
using System;
using System.Collections.Generic;

namespace ZyablikLib
{
    //
    //                Структура по параметрам СБРС
    public struct Params
    {
        public uint PtrEEPROM;						//3B97 Указатель EEPROM 				[F]
        public float DozaMem;						//3B9B Накопленная доза [мкРн]			[F]
        public uint WorkTime;						//3B9F Непрерывное время работы [с]		[F]
        public uint TimeoutWrToArchive;				//3BA3 Таймаут сохранения в архив [с]	[F]
        public uint WorkTimeFull;					//3BA7 Полное время работы [с]			[F]
        public byte[] ucDibusAdrr;					//3BAB Адрес устройсва					[B]
        public byte PultRadioChannel;				//3BAE Номер радиоканала для Пульта		[B]
        public float AlarmMED;						//3BAF Уставка МЭД						[F]
        public float AlarmED;						//3BB3 Уставка дозы						[F]
        public byte cCONTRAST;						//3BB7 Контраст дисплея (0-9)			[F]
        public byte cMODE;							//3BB8 Режим досимотра (0-10)			[F]
        public byte cSTATUS;						//3BB9 Сост. в котором находится СБРС (0-14)[F]
        public byte cArchive;						//3BBA Разрешение создания архива		[F]
        public byte[] ucDibusAdrrAM1;				//3BBB Адрес A1							[B]
        public byte RadioChanel1;					//3BBE Номер радиоканала для A1			[B]
        public byte[] ucDibusAdrrAM2;				//3BBF Адрес A2							[B]
        public byte RadioChanel2;					//3BC2 Номер радиоканала для A2			[B]
        public byte cSCREEN;                        //Время автовыключения дисплея     [B]

        public static Params Parse(List<object> inData)
        {

            Params result;

            try
            {
                result.PtrEEPROM = (uint)inData[0];
                result.DozaMem = (float)inData[1];
                result.WorkTime = (uint)inData[2];
                result.TimeoutWrToArchive = (uint)inData[3];
                result.WorkTimeFull = (uint)inData[4];
                result.ucDibusAdrr = (byte[])inData[5];
                result.PultRadioChannel = (byte)inData[6];
                result.AlarmMED = (float)inData[7];
                result.AlarmED = (float)inData[8];
                result.cCONTRAST = (byte)inData[9];
                result.cMODE = (byte)inData[10];
                result.cSTATUS = (byte)inData[11];
                result.cArchive = (byte)inData[12];
                result.ucDibusAdrrAM1 = (byte[])inData[13];
                result.RadioChanel1 = (byte)inData[14];
                result.ucDibusAdrrAM2 = (byte[])inData[15];
                result.RadioChanel2 = (byte)inData[16];
                result.cSCREEN = (byte)inData[17];

                if (result.PultRadioChannel >= 5)
                {
                    result.RadioChanel1 = (byte)(result.PultRadioChannel - 5);
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }

        public byte[] GetDataForSetParams()
        {
            byte[] dataToSend = new byte[27];
            // заполняем заголовок сообщения
            dataToSend[0] = 18;
            dataToSend[1] = 8;// кол-во переменных с их размерами
            dataToSend[2] = DiBusProvider.TypeFloat;
            dataToSend[3] = DiBusProvider.TypeFloat;
            dataToSend[4] = DiBusProvider.TypeUInt;
            dataToSend[5] = DiBusProvider.TypeByte;
            dataToSend[6] = DiBusProvider.TypeByte;
            dataToSend[7] = DiBusProvider.TypeByte;
            dataToSend[8] = DiBusProvider.TypeByte;
            dataToSend[9] = DiBusProvider.TypeByte;

            // заполним массив dataToSend. заменим 10, 14 и 18 байты
            byte[] tmpData; // временный массив отдельных байт
            tmpData = BitConverter.GetBytes(this.AlarmMED);
            byte[] tmpData1 = BitConverter.GetBytes(this.AlarmED);
            byte[] tmpData2 = BitConverter.GetBytes(this.TimeoutWrToArchive);

            // копируем в массив dataToSend
            Array.Copy(tmpData, 0, dataToSend, 10, 4);
            Array.Copy(tmpData1, 0, dataToSend, 14, 4);
            Array.Copy(tmpData2, 0, dataToSend, 18, 4);

            // остальные параметры
            dataToSend[22] = this.cCONTRAST;
            dataToSend[23] = this.cMODE;
            dataToSend[24] = this.cSTATUS;
            dataToSend[25] = this.cArchive;
            dataToSend[26] = this.cSCREEN;

            return dataToSend;
        }

        public byte[] GetDataForSetParamsForOldDevice()
        {
            byte[] dataToSend = new byte[22];
            // заполняем заголовок сообщения
            dataToSend[0] = 18;
            dataToSend[1] = 7;// кол-во переменных с их размерами
            dataToSend[2] = DiBusProvider.TypeFloat;
            dataToSend[3] = DiBusProvider.TypeFloat;
            dataToSend[4] = DiBusProvider.TypeByte;
            dataToSend[5] = DiBusProvider.TypeByte;
            dataToSend[6] = DiBusProvider.TypeByte;
            dataToSend[7] = DiBusProvider.TypeByte;
            dataToSend[8] = DiBusProvider.TypeByte;

            // заполним массив dataToSend. заменим 9 и 13 байты
            byte[] tmpData; // временный массив отдельных байт
            tmpData = BitConverter.GetBytes(this.AlarmMED);
            byte[] tmpData1 = BitConverter.GetBytes(this.AlarmED);

            // копируем в массив dataToSend
            Array.Copy(tmpData, 0, dataToSend, 9, 4);
            Array.Copy(tmpData1, 0, dataToSend, 13, 4);

            // остальные параметры
            dataToSend[17] = this.cCONTRAST;
            dataToSend[18] = this.cMODE;
            dataToSend[19] = this.cSTATUS;
            dataToSend[20] = this.cArchive;
            dataToSend[21] = this.cSCREEN;

            return dataToSend;
        }

        public byte[] GetDataForSetRadioChannels()
        {
            return new byte[] { 32, 2, DiBusProvider.TypeByte, DiBusProvider.TypeByte, this.PultRadioChannel, this.RadioChanel2 };
        }
    }
}
