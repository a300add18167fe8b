namespace LANNETRA.Droid {
    public partial class Resource {

        public partial class Style {

            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }

        public partial class Layout {

            // aapt resource value: 0x7F0B0000
            public const int NotificationLayout = 2131427328;

            // aapt resource value: 0x7F0B0001
            public const int Tabbar = 2131427329;

            // aapt resource value: 0x7F0B0002
            public const int Toolbar = 2131427330;

            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Layout() {
            }
        }
    }
}
