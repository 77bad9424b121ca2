/*
 * Finds the device's current position and turns it into a one-line postal address, exposed through
 * the bindable Address property. The constructor starts the lookup without awaiting it, so Address
 * stays null until both geolocation and reverse geocoding finish; any failure leaves it unchanged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace SeldaLio.ViewModels
{
    public class CartPageViewModel : ViewModelBase
    {
        string _Address;
        private Placemark placemark;

        public CartPageViewModel() : base()
        {
            GetCurrentAddress();
        }

        public string Address { get => _Address; set => SetProperty(ref _Address, value); }

      

        public async Task GetCurrentAddress()
        {
            try
            {
                // Asks for the most accurate fix, giving up after ten seconds.
                var request = new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(10));
                var location = await Geolocation.GetLocationAsync(request);

                var placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);

                placemark = placemarks?.FirstOrDefault();

                if (placemark != null)
                {
                    // Fields are joined with ", ", except PostalCode, which follows AdminArea
                    // after a single space; a null field becomes an empty segment.
                    Address = placemark.FeatureName + ", " + placemark.Thoroughfare + ", " + placemark.SubLocality + ", " + placemark.Locality + ", " + placemark.AdminArea + " " + placemark.PostalCode + ", " + placemark.CountryName;
                }
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                
            }
            catch (PermissionException pEx)
            {
                
            }
            catch (Exception ex)
            {
               
            }

            return;

        }
    }
}
