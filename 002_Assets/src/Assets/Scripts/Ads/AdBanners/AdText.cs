/// <summary>
/// Serializable data holder pairing a keyword string with a destUrl string.
/// </summary>
[System.Serializable]
public class AdText
{
    public string keyword;
    public string destUrl;
    
    public AdText()
    {
        
    }
}
