/*
 * Talks to one device over a serial port through DiBus request messages, each sent from source
 * address {1, 1, 1}. Replies come back through SerialPortOperator.GetData, or as the result of a
 * confirmed send. The receiver address starts at a default and is replaced by the reply's source
 * address after a channel read; Ping and Find only report the address they see. The read-style
 * calls turn failures into -1 or false, while WriteRadioChannelNum lets exceptions reach the
 * caller.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using DiBusLib;

namespace ZyablikLib
{
    public class MBS2
    {
        protected internal SerialPortOperator serialPortOperator;
        /// <summary>
        /// This is the receiver address for commands. GetRadioChannelNumber overwrites it with the
        /// address the device answers from, and the setter lets a caller store the address that
        /// Find returns.
        /// </summary>
        private byte[] diBusAddress = new byte[] { 0x29, 2, 0xff };

        public byte[] DiBusAddress
        {
            get { return diBusAddress; }
            set { diBusAddress = value; }
        }        

        public MBS2(SerialPort sp)
        {
            try
            {
                serialPortOperator = new SerialPortOperator(sp);
            }
            catch (Exception)
            {
                throw new Exception("Invalid Serial Port");
            }
        }

        public int GetRadioChannelNumber()
        {
            int radioChanelNumber_ = -1;

            try
            {
                var dataToSend = new DiBusMessage();

                dataToSend.SourceAddress = new byte[] { 01, 1, 1 };
                dataToSend.ReceiverAddress = DiBusAddress;
                dataToSend.PackageType = PackageType.ReadCommand; // запрос на чтение
                dataToSend.DataType = DataType.ResetInfo;  //Параметры обмена данными.	
                dataToSend.DataArray = new byte[1];

                var receiveArr = serialPortOperator.GetData(dataToSend.GetMessageByteArray());
                
                try
                {
                    var parsedData = DiBusMessage.Parse(receiveArr);
                    // On success, the reply's source address becomes the receiver for later
                    // commands. If parsing fails, a message box shows the error and the method
                    // still tries to decode the reply below.
                    DiBusAddress = parsedData.SourceAddress;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                var comm = new DiBusProvider();
                // DiBusProvider decodes the reply into a list of values. Only a byte in the first
                // position is taken as the channel number, and any other type leaves -1. Any
                // exception, such as one from indexing the result, also gives -1.
                var result = comm.ReseiveData(receiveArr);

                if (result[0] is byte)
                    radioChanelNumber_ = (byte)result[0];
            }
            catch (Exception)
            {
                radioChanelNumber_ = -1;
            }

            return radioChanelNumber_;
        }

        public bool Ping(out byte[] address)
        {
            var result = false;
            // The request always goes to the default address, not DiBusAddress, and the stored
            // DiBusAddress is left unchanged. address reports the reply's source address only when
            // the reply is a Response; otherwise it keeps the default.
            address = new byte[] { 0x29, 0x02, 0xff };
            
            try
            {
                var dataToSend = new DiBusMessage();
                dataToSend.SourceAddress = new byte[] { 01, 1, 1 };
                dataToSend.ReceiverAddress = new byte[] { 0x29, 0x02, 0xff };
                dataToSend.PackageType = PackageType.DeviceDetectionRequest; // запрос наличия устройства на шине
                dataToSend.DataType = DataType.ResetInfo;  //канал радио

                var receiveArr = serialPortOperator.GetData(dataToSend.GetMessageByteArray());
                var parsedData = DiBusMessage.Parse(receiveArr);

                if (parsedData.PackageType == PackageType.Response)
                {
                    result = true;
                    address = parsedData.SourceAddress;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        // 0 - 32 канал
        public bool WriteRadioChannelNum(byte channelNum)
        {
            var dataToSend = new DiBusMessage();

            dataToSend.SourceAddress = new byte[] { 01, 1, 1 };
            dataToSend.ReceiverAddress = DiBusAddress;
            dataToSend.PackageType = PackageType.WriteCommand; // запись
            dataToSend.DataType = DataType.ResetInfo;

            // Заполним массив данных, которые будут отправлены. на 6-е место записывается новый канал, остальные параметры
            dataToSend.DataArray = new byte[] { 00, 0x04, DiBusProvider.TypeByte, DiBusProvider.TypeByte, DiBusProvider.TypeByte, DiBusProvider.TypeByte, 0x05, 0x0A, 0x00, 0x03 };
            // The data array is a two-byte header with a count of 4, then four byte type codes,
            // then four byte values. Only the first value is replaced; the other three are sent as
            // 0x0A, 0x00 and 0x03.
            dataToSend.DataArray[6] = channelNum;

            // Returns whatever the confirmed send reports. Exceptions from building or sending the
            // message are not caught here.
            return serialPortOperator.SendDiBusMessageWitnConfirm(dataToSend.GetMessageByteArray());
        }        

        public static bool Find(out byte[] diBusAddress, SerialPort sp)
        {
            var result = false;

            diBusAddress = new byte[] { 0x29, 0x02, 0xff };

            try
            {
                // The port is closed and reopened so the probe starts from a fresh open, and the
                // finally block closes it again, so Find always leaves the port closed. Any
                // exception gives false with the default address.
                if (sp.IsOpen) sp.Close();
                sp.Open();

                var mbs2 = new MBS2(sp);
                byte[] address;

                if (mbs2.Ping(out address))
                {
                    result = true;
                    diBusAddress = address;
                }
            }
            catch
            {
            }
            finally
            {
                sp.Close();
            }
            return result;
        }
    }
}
