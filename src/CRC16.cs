namespace CalcCRC16
{
    public static class CRC16
    {
        //CRC-16/CCITT update of crc by one byte: polynomial 0x1021, most significant bit first
        //=======================================================================
        public static ushort Calc(ushort crc, byte data)
        {
            crc ^= (ushort)(data << 8);
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }
    }
}
