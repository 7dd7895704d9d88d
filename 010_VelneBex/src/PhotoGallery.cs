using System.Collections.ObjectModel;

namespace PhotoGallery
{
    /// <summary>
    /// The collection of snapshot files behind SnapshotSetupForm's thumbnail browser (one full path
    /// per picture). The form creates it; the listing itself is done by the form's AddPhotosInFolder.
    /// </summary>
    public class Photos : ObservableCollection<string>
    {
    }
}
