/// <summary>
/// Serializable save data: lifetime currency and saved currency, starting at 100.
/// </summary>
[System.Serializable]
public class sd {
    public float lifetime_currency;
    public float saved_currency = 100f;
}
