/*
 * Holds the display and identity of one received-gift row: setters fill in the name, amount text,
 * picture and the gift and sender ids, which GetGiftId and GetFromId later return.
 */
using UnityEngine;
using Ixlaria;
using UnityEngine.UI;
using TMPro;

public class ReceiveGiftCell : MonoBehaviour
{

    public Image friendImage;
    public TextMeshProUGUI amountText;
    public TextMeshProUGUI friendName;
    public int amount;
    string giftId;
    string fromId;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void SetAmount(int amount)
    {
        this.amount = amount;
    }

    public void SetAmountText( string amount)
    {
        amountText.text = amount;
    }

    public void SetFriendName(string name)
    {
        friendName.text = name;
    }

    public void SetFromId(string fromId)
    {
        this.fromId = fromId;
    }

    public void SetGiftId(string giftId)
    {
        this.giftId = giftId;
    }

    public void SetFriendImage(Texture tex)
    {
        Debug.Log("try to set the update friend image");
        // The sprite spans the whole texture with a centred pivot; a texture that is not a
        // Texture2D makes the cast yield null.
        friendImage.sprite = Sprite.Create(tex as Texture2D, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
    }

    public string GetGiftId()
    {
        return giftId;
    }

    public string GetFromId()
    {
        return fromId;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
