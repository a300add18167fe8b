using System;
using Xunit;

namespace LANNETRA.Tests
{
    // The rules the sign-in rests on: what the stored device and token let a start do without the server.
    public class SignInRuleTests : PhoneTest
    {
        public SignInRuleTests(ApiServerFixture server) : base(server)
        {
        }

        // After a first sign-in the server deactivates the device. At the next start a device
        // requested more than an hour ago is not checked again, so the stored sign-in opens the home
        // page; one requested within the hour is checked again and refused; offline, a stored token
        // that has expired does not sign in.
        [Theory]
        [InlineData(false, true, "== HomePage")]
        [InlineData(true, true, "Il dispositivo non è abilitato!")]
        [InlineData(false, false, "Impossibile raggiungere il server")]
        public void NextStartAfterTheServerDeactivatesTheDevice(bool requestedWithinTheHour, bool online, string expected)
        {
            if (requestedWithinTheHour)
            {
                Server.Edit(data => Server.Device(data, Options.Id)["FechaSolicitud"] = DateTime.Now.ToString("s"));
            }
            if (!online)
            {
                Server.Start(tokenLifetime: 6);
            }
            Phone.Start(Options);
            WaitForHome();
            Server.Edit(data => Server.Device(data, Options.Id)["Activo"] = false);
            if (!online)
            {
                WaitForTokenExpiry();
                Server.Stop();
            }

            Restart();

            WaitFor(expected);
        }

        // The device id reaches the server only with the phone permission: refused, the activation
        // code is empty.
        [Fact]
        public void RefusedPhonePermissionSendsNoDeviceId()
        {
            Options.RefusePermissions = true;
            Phone.Start(Options);

            WaitFor("Il dispositivo non è abilitato!\nCodice Attivazione: \n");
            Assert.Contains("permission android.permission.READ_PHONE_STATE: Deny", Phone.Output);
        }
    }
}
