/*
 * Swaps the sprites shown on a layered character's UI images, one slot per method. Character holds
 * one Image reference per body or clothing slot. Each Change method on DressUpLogic takes a Sprite
 * and assigns it to the matching Image, so the image redraws with it.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Character
{
    public Image hat;
    public Image earringRight;
    public Image earrringLeft;
    public Image necklace;
    public Image frontHair;
    public Image backHair;
    public Image corset;
    public Image pants;
    public Image dress;
    public Image sockLeft;
    public Image sockRight;
    public Image shoeLeft;
    public Image shoeRight;
    public Image bracelet;
    public Image bag;
}

public class DressUpLogic : MonoBehaviour
{
    /// <summary>
    /// Every Image a Change method uses must be assigned here; a slot left unset makes its method
    /// throw instead of changing anything.
    /// </summary>
    public Character Character;

    /// <summary>
    /// A null sprite is assigned as given, and an Image with no sprite draws a plain rectangle in
    /// its colour.
    /// </summary>
    public void ChangeHat(Sprite sprite)
    {
        Character.hat.sprite = sprite;
    }

    public void ChangeFrontHair(Sprite sprite)
    {
        Character.frontHair.sprite = sprite;
    }

    public void ChangeBackHair(Sprite sprite)
    {
        Character.backHair.sprite = sprite;
    }

    public void ChangeCorset(Sprite sprite)
    {
        Character.corset.sprite = sprite;
    }

    public void ChangePants(Sprite sprite)
    {
        Character.pants.sprite = sprite;
    }

    public void ChangeDress(Sprite sprite)
    {
        Character.dress.sprite = sprite;
    }

    public void ChangeSockLeft(Sprite sprite)
    {
        Character.sockLeft.sprite = sprite;
    }

    public void ChangeSockRight(Sprite sprite)
    {
        Character.sockRight.sprite = sprite;
    }

    public void ChangeLeftShoe(Sprite sprite)
    {
        Character.shoeLeft.sprite = sprite;
    }

    public void ChangeRightShoe(Sprite sprite)
    {
        Character.shoeRight.sprite = sprite;
    }

    public void ChangeBracelet(Sprite sprite)
    {
        Character.bracelet.sprite = sprite;
    }

    public void ChangeBag(Sprite sprite)
    {
        Character.bag.sprite = sprite;
    }
}
