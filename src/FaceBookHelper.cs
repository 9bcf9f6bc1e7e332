/// <summary>Facebook Graph paths the game asks for.</summary>
public static class FaceBookHelper
{
    public static string GetPictureURL(string facebookID, int width, int height)
    {
        return "/" + facebookID + "/picture?width=" + width + "&height=" + height;
    }
}
