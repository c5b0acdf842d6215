// The store's box-opening pop-up; OnPlayComplete is called when the 3D box animation ends (Box3Dshow).
public static class StoreGetBoxPopPage
{
    public static System.Action OnPlayComplete;
}
