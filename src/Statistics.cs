/*
 * Keeps a running count persisted in PlayerPrefs under "FartCount" and shows it followed by a noun
 * picked at random once at Start; AddFart increments, saves and refreshes the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Statistics : MonoBehaviour
{
    public Text fartCountText;
    public RandomWords randomWordScript;

    string fartWord;
    [HideInInspector]
    public int fartCount;

    void Awake()
    {
        // PlayerPrefs.GetInt returns 0 when the key is absent.
        fartCount = PlayerPrefs.GetInt("FartCount");
    }

    void Start()
    {
        fartWord = randomWordScript.fartNouns[Random.Range(0, randomWordScript.fartNouns.Count)];
        fartCountText.text = PlayerPrefs.GetInt("FartCount") + fartWord;
    }

    void Update()
    {
        
    }

    public void AddFart()
    {
        fartCount++;
        PlayerPrefs.SetInt("FartCount", fartCount);
        fartCountText.text = PlayerPrefs.GetInt("FartCount") + fartWord;
    }
}
