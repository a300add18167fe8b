/*
 * Holds one MainViewModel, created when the locator is constructed and exposed through Main.
 */
using LANNETRA.ViewModels;

namespace LANNETRA.Infrastructure
{
    public class InstanceLocator
    {
        public MainViewModel Main { get; set; }
        public InstanceLocator()
        {
            Main = new MainViewModel();
        }
    }

}
