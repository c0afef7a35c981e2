/*
 * Checks that CRC16.Calc, run from zero over ASCII "123456789", gives 0x31C3.
 */
using System.Text;
using Xunit;

namespace DualRFHeadUSB.Tests
{
    public class CRC16Tests
    {
        [Fact]
        public void LineChecksumIsCrc16Xmodem()
        {
            ushort crc = 0;
            foreach (byte b in Encoding.ASCII.GetBytes("123456789"))
            {
                crc = CalcCRC16.CRC16.Calc(crc, b);
            }
            Assert.Equal(0x31C3, crc);
        }
    }
}
