using UnityEngine;

/// <summary>
/// Escape opens the first menu window or closes the open one. While a window is open the cursor
/// is free and Movement freezes.
/// </summary>
public class SettingWindow : MonoBehaviour
{
    public static SettingWindow instance; //ссылка на этот скрипт
    public GameObject[] Windows; //окна меню
    public int currentWindow = -1; //открытое окно, -1 когда меню закрыто

    /// <summary>
    /// The instance is set in Awake so that Movement can read it in its Start.
    /// </summary>
    private void Awake()
    { instance = this; }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (currentWindow == -1)
                OpenWindow(0);
            else
                OpenWindow(-1);
        }
    }

    private void OpenWindow(int num)
    {
        currentWindow = num;
        for (int i = 0; i < Windows.Length; i++)
            Windows[i].SetActive(i == num); //активно только открытое окно

        Cursor.lockState = num == -1 ? CursorLockMode.Locked : CursorLockMode.None;
        Cursor.visible = num != -1;
    }
}
