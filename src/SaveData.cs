/// <summary>
/// The saved progress: levels passed and the gold kept from them.
/// </summary>
[System.Serializable]
public class SaveData
{
    public bool lvl1Passed;
    public bool lvl2Passed;
    public bool lvl3Passed;
    public int goldSaved;
}
