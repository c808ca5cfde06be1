/*
 * Exposes one shared SROptions instance through Current. OnPropertyChanged raises PropertyChanged
 * with a property name and does nothing when no handler is attached.
 */
using ParkingMania2;

public partial class SROptions {
    static readonly SROptions _current = new SROptions();
    public static SROptions Current {
        get { return _current; }
    }

    public event SROptionsPropertyChanged PropertyChanged;

    public void OnPropertyChanged(string propertyName) {
        if (PropertyChanged != null) {
            PropertyChanged(this, propertyName);
        }
    }
}
