// Stands in for the game's Startup tracker (purchase tracking): events are logged, nothing is sent.
using UnityEngine;

public class Startup : MonoBehaviour
{
    public static Startup Instance;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void TrackRichEvent(string productId, string price, string kind)
    {
        Debug.Log("Startup: purchase " + productId + " " + price + " " + kind);
    }
}
