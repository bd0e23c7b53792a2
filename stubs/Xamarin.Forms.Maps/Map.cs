// Stand-in for Xamarin.Forms.Maps' Map view: holds its pins and the region shown, draws nothing.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public enum MapType
    {
        Street
    }

    public class Map : View
    {
        public bool IsShowingUser { get; set; }

        public MapType MapType { get; set; }

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        /// <summary>
        /// The region last moved to; null until MoveToRegion is called.
        /// </summary>
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }

    public class Pin
    {
        public Position Position { get; set; }

        public string Label { get; set; }
    }
}
