/*
 * Drives one store button for one palette. Every frame, the button is enabled when the player can
 * afford the price or already owns the palette. Buy either pays for and selects the palette, then
 * saves, or just selects it if already owned.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour
{
    [SerializeField] private Pallete pallete;
    [SerializeField] private TextMeshProUGUI textMoney;
    [SerializeField] private int id;

    void Update()
    {
        // An owned palette stays selectable even when money is below its price.
        if (GameManager.Instance.money >= pallete.price || GameObject.Find("GameManager").GetComponent<GameManager>().buyed[id])
        {

            GetComponent<Button>().interactable = true;



        }
        else
        {
            GetComponent<Button>().interactable = false;
        }

        textMoney.text = pallete.price.ToString();
    }

    public void Buy()
    {
        // A first purchase deducts the price and saves right away, so the purchase and new balance
        // persist.
        if (!GameManager.Instance.buyed[id])
        {
            GameManager.Instance.colorList = pallete;
            GameManager.Instance.buyed[id] = true;
            GameManager.Instance.money -= pallete.price;
            DataManager.instance.SaveData();
        }
        else
        {
            GameManager.Instance.colorList = pallete;
        }
    }
}
