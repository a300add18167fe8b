// Stand-in for Xamarin.Essentials (Email): the phone's mail composer. The composed message is handed
// to the phone (stubs/Device) through the Composed event, which shows it on its text screen.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public static class Email
    {
        /// <summary>The phone's mail composer; without one, composing is not supported.</summary>
        public static event Action<EmailMessage> Composed;

        public static Task ComposeAsync(EmailMessage message)
        {
            var composer = Composed;
            if (composer == null)
                throw new FeatureNotSupportedException("No mail composer on this device.");
            composer(message);
            return Task.CompletedTask;
        }
    }
}
