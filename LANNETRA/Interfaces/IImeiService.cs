/*
 * Contract for platform code that returns the device IMEI as a string.
 */
using System;
using Xamarin.Forms;

namespace LANNETRA.Interfaces
{
    public interface IImeiService
    {
        String GetIMEI();
    }
}
