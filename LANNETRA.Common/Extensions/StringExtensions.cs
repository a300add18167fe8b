/*
 * Pads strings with spaces and turns text into Base64 ciphertext and back with TripleDES. Both
 * cipher methods call CrearDES with the same password. CrearDES derives the key from an MD5 hash
 * of the password's UTF-16 bytes and never varies the IV, so a given text and password always
 * produce the same Base64 string. Text is handled as UTF-16 on both sides, so a round trip with
 * the same password returns the original string.
 */
using LANNETRA.Common.Helpers;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LANNETRA.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Builds a run of number spaces and puts it before Context; "ab".LeftSpacing(3) gives "
        /// ab", and zero or a negative number returns Context unchanged.
        /// </summary>
        public static string LeftSpacing(this string Context, int number)
        {
            string Space = string.Empty;
            for (int i = 0; i < number; i++)
            {
                Space = " " + Space;
            }
            return Space + Context;
        }
        /// <summary>
        /// Builds the same run of spaces as LeftSpacing but appends it after Context.
        /// </summary>
        public static string RightSpacing(this string Context, int number)
        {
            string Space = string.Empty;
            for (int i = 0; i < number; i++)
            {
                Space = " " + Space;
            }
            return Context + Space;
        }
        public static string EncriptarCadenaDeCaracteres(this string Context, string contrasegnia)
        {
            byte[] Original = Encoding.Unicode.GetBytes(Context);
            MemoryStream MS = new MemoryStream();
            using (TripleDES cryp = Extensions.StringExtensions.CrearDES(contrasegnia))
            using (ICryptoTransform encriptador = cryp.CreateEncryptor())
            using (CryptoStream CSEncriptado = new CryptoStream(MS, encriptador, CryptoStreamMode.Write))
            {
                CSEncriptado.Write(Original, 0, Original.Length);
                // Writes the padded final block into MS; without it ToArray would miss the last
                // block of ciphertext.
                CSEncriptado.FlushFinalBlock();
                byte[] encripBytes = MS.ToArray();
                string encript = System.Convert.ToBase64String(encripBytes);
                return encript;
            }
        }
        public static string DesencriptarCadenaDeCaracteres(this string Context, string contrasegnia)
        {
            try
            {
                byte[] Encriptado = System.Convert.FromBase64String(Context);
                MemoryStream MS = new MemoryStream();
                using (TripleDES cryp = Extensions.StringExtensions.CrearDES(contrasegnia))
                using (ICryptoTransform desencriptador = cryp.CreateDecryptor())
                using (CryptoStream cs = new CryptoStream(MS, desencriptador, CryptoStreamMode.Write))
                {
                    cs.Write(Encriptado, 0, Encriptado.Length);
                    cs.FlushFinalBlock();
                    byte[] original = MS.ToArray();
                    string desencript = ASCIIEncoding.Unicode.GetString(original);
                    return desencript;
                }
            }
            catch
            {
                // Any failure, such as bad Base64 or a padding error from decryption, returns an
                // empty string instead of throwing.
                return "";
            }

        }

        /// <summary>
        /// Crea el proveedor de encriptacion
        /// </summary>
        /// <param name="clave">Clave de encriptacion</param>
        /// <returns>Triple DES TripleDESCryptoServiceProvider</returns>
        public static TripleDES CrearDES(string clave)
        {
            TripleDESCryptoServiceProvider adminDES;
            using (MD5CryptoServiceProvider MD5 = new MD5CryptoServiceProvider())
            {
                // The 16-byte MD5 digest is accepted by TripleDES as a two-key key.
                adminDES = new TripleDESCryptoServiceProvider
                {
                    Key = MD5.ComputeHash(ASCIIEncoding.Unicode.GetBytes(clave))
                };
            }
            int BlockSize = adminDES.BlockSize;

            // IV length is BlockSize in bytes: 64 bits divided by 8 gives 8 bytes.
            adminDES.IV = new byte[BlockSize / 8];

            return adminDES;
        }
    }
}
