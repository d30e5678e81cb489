using System.Reflection;

namespace App2
{
    class EmbeddedStrings
    {
        internal static readonly byte[] ResourceBytes;


        static EmbeddedStrings()
        {
            if (ResourceBytes == null)
            {
                string resourceName = "aUNMLkRlc2lnbmVyLkNvcmUk";

                byte[] nameBytes = System.Convert.FromBase64String(resourceName);

                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                ResourceBytes = App2.ResourceDecoder.DecodeResource(97, stream);
            }
        }


        internal static string GetString(int index)
        {
            int length = 0;

            if ((ResourceBytes[index] & 0x80) == 0)
            {
                length = ResourceBytes[index];

                index++;
            }
            else if ((ResourceBytes[index] & 0x40) == 0)
            {
                length = (ResourceBytes[index] & ~0x80) << 8;
                length |= ResourceBytes[index + 1];

                index += 2;
            }
            else
            {
                length = (ResourceBytes[index] & ~0xc0) << 24;
                length |= ResourceBytes[index + 1] << 16;
                length |= ResourceBytes[index + 2] << 8;
                length |= ResourceBytes[index + 3];

                index += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            string result = System.Text.Encoding.Unicode.GetString(ResourceBytes, index, length);

            return result;
        }

    }


    class ResourceDecoder
    {
        internal static byte[] DecodeResource(long key, System.IO.Stream stream)
        {
            byte header = (byte)stream.ReadByte();

            header = (byte)~header;

            for (int i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            byte[] data = new byte[stream.Length - stream.Position];

            int readed = stream.Read(data, 0, data.Length);

            if ((header & 0x20) != 0)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)~data[i];
                }
            }

            return data;
        }


    }
}
