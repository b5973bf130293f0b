using UnityEngine;
using UnityEngine.UI;

public class DialogMgr : MonoBehaviour
{
    public static DialogMgr _Instance;
    public GameObject dialog;
    public Text info;
    private float waiteTime;
    private bool isShow;

    private void Start()
    {
        // The first instance is kept and survives scene loads; later ones are never assigned here.
        if (_Instance == null)
        {
            _Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        
    }

    /// <summary>
    /// A second call while showing restarts the timer, so the new text stays for the full 2 s.
    /// </summary>
    public void ShowDialog(string info)
    {
        waiteTime = 0;
        dialog.SetActive(true);
        this.info.text = info;
        isShow = true;
    }

    private void Update()
    {
        if (isShow)
        {
            // Uses scaled time, so with Time.timeScale at 0 the dialog never hides.
            waiteTime += Time.deltaTime;
            if (waiteTime >= 2)
            {
                waiteTime = 0;
                isShow = false;
                dialog.SetActive(false);
            }
        }
    }
}
