// Stand-in for the phone (stubs/Device): starts LANNETRA on the Android stand-in, prints its screen
// as text whenever it changes and takes one typed command a line until "quit" or the end of input.
using System;

namespace TextPhone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            PhoneOptions options;
            try
            {
                options = PhoneOptions.Parse(args);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 2;
            }
            using (var phone = new Handset(Console.Out))
            {
                phone.Start(options);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (Console.IsInputRedirected)
                    {
                        phone.Print("> " + line);
                    }
                    try
                    {
                        if (!phone.Type(line))
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        phone.Print("! " + ex.Message);
                    }
                }
            }
            return 0;
        }
    }
}
