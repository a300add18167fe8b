/*
 * Round-trips strings through the EncriptarCadenaDeCaracteres and DesencriptarCadenaDeCaracteres
 * extensions and checks that bad input gives an empty string rather than an exception.
 */
using LANNETRA.Common.Extensions;
using LANNETRA.Common.Helpers;
using Xunit;

namespace LANNETRA.Tests
{
    // The server sends the device's IdUsuario and Usuario encrypted; UpdateOffLineDB decrypts them.
    public class EncryptionTests
    {
        [Fact]
        public void EncryptedValueDecryptsUnchangedWithTheSameKey()
        {
            var secret = "utente.nord@example.it".EncriptarCadenaDeCaracteres(KeyEncripter.Key);
            // The ciphertext must differ from the plain text, or the round trip below would prove
            // nothing.
            Assert.NotEqual("utente.nord@example.it", secret);
            Assert.Equal("utente.nord@example.it", secret.DesencriptarCadenaDeCaracteres(KeyEncripter.Key));
        }

        [Fact]
        public void ValueNotBase64OrEncryptedWithAnotherKeyDecryptsToEmpty()
        {
            Assert.Equal("", "not base64!".DesencriptarCadenaDeCaracteres(KeyEncripter.Key));
            // The value is encrypted with another key, so decrypting with KeyEncripter.Key must
            // fail, and that failure must also show as "".
            var other = "42".EncriptarCadenaDeCaracteres("another key");
            Assert.Equal("", other.DesencriptarCadenaDeCaracteres(KeyEncripter.Key));
        }
    }
}
