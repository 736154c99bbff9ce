/*
 * Reads a CSV whose name comes from the UI input, from _Path under the data path. It AES-encrypts
 * each line separately with _Key through CryptUtil, writes the result under the same name in
 * Resources/11_table, then shows the confirmation popup.
 */
using UnityEngine;
using System.IO;

public class CSVTool : MonoBehaviour
{
    public GameObject _OKPopup;
    public UIInput _Input;

    public string _Path;
    public string _Key;

    public void Click_Crypt()
    {
        using (StreamReader sr =
        new StreamReader(
        new FileStream(Application.dataPath + _Path + _Input.value +".csv",
        FileMode.Open)))
        using (StreamWriter sw =
        new StreamWriter(
        new FileStream(Application.dataPath + "/Resources/11_table/" +_Input.value +".csv",
        FileMode.Create)))
        {
        string line = null;
        // Each line is encrypted on its own, so the output keeps one encrypted line per input
        // line.
        while ((line = sr.ReadLine()) != null)
        {
            sw.WriteLine(CryptUtil.AESEncryptString(line, _Key));
        }
        sr.Close();
        sw.Close();
        }
        _OKPopup.SetActive(true);
    }

    public void Click_OK()
    {
        _OKPopup.SetActive(false);
    }
}
