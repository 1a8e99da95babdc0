/*
 * Sets the character's body sprites from the saved skin index and, in the DressUp and FinalScreen
 * scenes, dresses her from the outfit strings kept on the GlobalVariables singleton. Start picks
 * the body part sprites, then calls SetGirlClothes, which can also be called again later to
 * refresh the look. Each clothing slot string is split on '#' into a category, an item name and a
 * sprite index, and that index picks a sprite from everything loaded under
 * Items/category/itemName. The sprites go onto the Character of the DressUpLogic component on the
 * same GameObject, so that component must be present. An empty slot falls back to a default
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class GirlSkinController : MonoBehaviour
{
	/// <summary>
	/// Each array is indexed by GlobalVariables.Instance.skin, so every array used in Start needs
	/// more than skin entries; for example, skin 3 needs at least four sprites in each.
	/// </summary>
	public Sprite[] legs;
	public Sprite[] bodies;
	public Sprite[] heads;
	public Sprite[] eyebrows;
	public Sprite[] necks;
	public Sprite[] noses;
	public Sprite[] eyes;

	public GameObject leg;
	public GameObject body;
	public GameObject head;
	public GameObject eyeBrowLeft;
	public GameObject eyeBrowRight;
	public GameObject neck;
	public GameObject nose;
	public GameObject eyeLeft;
	public GameObject eyeRight;
	public GameObject maskHolder;

	/// <summary>
	/// Fallback sprites used when an outfit slot string is null or empty: most slots get the empty
	/// sprite, but hair and dress have their own defaults.
	/// </summary>
	public Sprite defaultEmptySprite;
	public Sprite defaultDress;
	public Sprite defaultHairFront;
	public Sprite defaultHairBack;

	private void Start()
	{
		// The same skin index selects matching sprites across all the parallel arrays, so the
		// arrays must list skins in the same order.
		leg.GetComponent<Image>().sprite = legs[GlobalVariables.Instance.skin];
		body.GetComponent<Image>().sprite = bodies[GlobalVariables.Instance.skin];
		head.GetComponent<Image>().sprite = heads[GlobalVariables.Instance.skin];        
		neck.GetComponent<Image>().sprite = necks[GlobalVariables.Instance.skin];
		nose.GetComponent<Image>().sprite = noses[GlobalVariables.Instance.skin];
		eyeLeft.GetComponent<Image>().sprite = eyes[GlobalVariables.Instance.skin];
		// Both eyes take the same sprite from a single array, so there is no separate left or
		// right eye art.
		eyeRight.GetComponent<Image>().sprite = eyes[GlobalVariables.Instance.skin];

		// Exact ordinal match on the scene name; in any other scene only the base body is set and
		// clothing slots keep whatever sprites they already had.
		if (System.String.CompareOrdinal(Application.loadedLevelName, "DressUp") == 0
		    || System.String.CompareOrdinal(Application.loadedLevelName, "FinalScreen") == 0) 
		{
			SetGirlClothes();
		}
	}

	public void SetGirlClothes()
	{
		// A null or zero-length mask leaves the RawImage's current texture in place.
		if (GlobalVariables.Instance.faceMask != null && GlobalVariables.Instance.faceMask.Length != 0) 
		{
			// The raw bytes must be 512 × 512 pixels × 4 bytes per RGBA32 pixel = 1,048,576 bytes
			// for LoadRawTextureData to fill the texture; Apply then uploads it to the GPU. Each
			// call creates a new Texture2D.
			Texture2D tex = new Texture2D(512, 512, TextureFormat.RGBA32, false);
			tex.LoadRawTextureData(GlobalVariables.Instance.faceMask);
			tex.Apply();
			maskHolder.GetComponent<RawImage>().texture = tex;
		}

		// Accessories
		if (!string.IsNullOrEmpty(GlobalVariables.Instance.hat))
		{
			// Slot strings have the form "category#itemName#index". For example, "Hats#Cap#2"
			// loads every sprite under Items/Hats/Cap and uses sprites[2]. Fewer than three parts,
			// or a non-numeric third part, throws before any sprite is assigned.
			char[] splitter = { '#' };
			string[] parts = GlobalVariables.Instance.hat.Split(splitter);
			string category = parts[0];
			string itemName = parts[1];
			int itemValue = System.Int32.Parse(parts[2]);
			// Resources.LoadAll returns every Sprite at that path, including the sub-sprites of a
			// sliced texture, so the stored index refers to a position in that returned array.
			Sprite[] sprites = Resources.LoadAll<Sprite>( "Items" + "/" + category + "/" + itemName);
			gameObject.GetComponent<DressUpLogic>().Character.hat.sprite = sprites[itemValue];
		}
		else
		{
			gameObject.GetComponent<DressUpLogic>().Character.hat.sprite = defaultEmptySprite;
		}

		if (!string.IsNullOrEmpty(GlobalVariables.Instance.earrring))
		{
			char[] splitter = { '#' };
			string[] parts = GlobalVariables.Instance.earrring.Split(splitter);
			string category = parts[0];
			string itemName = parts[1];
			int itemValue = System.Int32.Parse(parts[2]);
			Sprite[] sprites = Resources.LoadAll<Sprite>( "Items" + "/" + category + "/" + itemName);
			gameObject.GetComponent<DressUpLogic>().Character.earringRight.sprite = sprites[itemValue];
			// Both earrings show the same sprite, so an earring item is stored as a single sprite.
			gameObject.GetComponent<DressUpLogic>().Character.earrringLeft.sprite = sprites[itemValue];
		}
		else
		{
			gameObject.GetComponent<DressUpLogic>().Character.earringRight.sprite = defaultEmptySprite;
			gameObject.GetComponent<DressUpLogic>().Character.earrringLeft.sprite = defaultEmptySprite;
		}

		if (!string.IsNullOrEmpty(GlobalVariables.Instance.necklace))
		{
			char[] splitter = { '#' };
			string[] parts = GlobalVariables.Instance.necklace.Split(splitter);
			string category = parts[0];
			string itemName = parts[1];
			int itemValue = System.Int32.Parse(parts[2]);
			Sprite[] sprites = Resources.LoadAll<Sprite>( "Items" + "/" + category + "/" + itemName);
			gameObject.GetComponent<DressUpLogic>().Character.necklace.sprite = sprites[itemValue];
		}
		else
		{
			gameObject.GetComponent<DressUpLogic>().Character.necklace.sprite = defaultEmptySprite;
		}

		// Dressup first layer
		if (!string.IsNullOrEmpty(GlobalVariables.Instance.frontHair))
		{
			char[] splitter = { '#' };
			string[] parts = GlobalVariables.Instance.frontHair.Split(splitter);
			string category = parts[0];
			string itemName = parts[1];
			int itemValue = System.Int32.Parse(parts[2]);
			Sprite[] sprites = Resources.LoadAll<Sprite>( "Items" + "/" + category + "/" + itemName);
			gameObject.GetComponent<DressUpLogic>().Character.frontHair.sprite = sprites[itemValue];
		}
		else
		{
			// Without a chosen front or back hair the character gets her default hair instead of
			// an empty sprite, so she is never shown bald.
			gameObject.GetComponent<DressUpLogic>().Character.frontHair.sprite = defaultHairFront;
		}

		// Dressup second layer
		if (!string.IsNullOrEmpty(GlobalVariables.Instance.backHair))
		{
			char[] splitter = { '#' };
			string[] parts = GlobalVariables.Instance.backHair.Split(splitter);
			string category = parts[0];
			string itemName = parts[1];
			int itemValue = System.Int32.Parse(parts[2]);
			Sprite[] sprites = Resources.LoadAll<Sprite>( "Items" + "/" + category + "/" + itemName);
			gameObject.GetComponent<DressUpLogic>().Character.backHair.sprite = sprites[itemValue];
		}
		else
		{
			gameObject.GetComponent<DressUpLogic>().Character.backHair.sprite = defaultHairBack;
		}

		if(!string.IsNullOrEmpty(GlobalVariables.Instance.corrset))
		{
			char[] splitter = { '#' };
			string[] parts = GlobalVariables.Instance.corrset.Split(splitter);
			string category = parts[0];
			string itemName = parts[1];
			int itemValue = System.Int32.Parse(parts[2]);
			Sprite[] sprites = Resources.LoadAll<Sprite>( "Items" + "/" + category + "/" + itemName);
			gameObject.GetComponent<DressUpLogic>().Character.corset.sprite = sprites[itemValue];
		}
		else
		{
			gameObject.GetComponent<DressUpLogic>().Character.corset.sprite = defaultEmptySprite;
		}

		if (!string.IsNullOrEmpty(GlobalVariables.Instance.skirt))
		{
			char[] splitter = { '#' };
			string[] parts = GlobalVariables.Instance.skirt.Split(splitter);
			string category = parts[0];
			string itemName = parts[1];
			int itemValue = System.Int32.Parse(parts[2]);
			Sprite[] sprites = Resources.LoadAll<Sprite>("Items" + "/" + category + "/" + itemName);
			gameObject.GetComponent<DressUpLogic>().Character.pants.sprite = sprites[itemValue];
		}
		else
		{
			gameObject.GetComponent<DressUpLogic>().Character.pants.sprite = defaultEmptySprite;
		}

		// Clothes (second layer to pants
		if (!string.IsNullOrEmpty(GlobalVariables.Instance.dress))
		{
			char[] splitter = { '#' };
			string[] parts = GlobalVariables.Instance.dress.Split(splitter);
			string category = parts[0];
			string itemName = parts[1];
			int itemValue = System.Int32.Parse(parts[2]);
			Sprite[] sprites = Resources.LoadAll<Sprite>( "Items" + "/" + category + "/" + itemName);
			gameObject.GetComponent<DressUpLogic>().Character.dress.sprite = sprites[itemValue];
		}
		else if(string.IsNullOrEmpty(GlobalVariables.Instance.skirt) && string.IsNullOrEmpty(GlobalVariables.Instance.corrset))
		{
			// Reached only when dress, skirt and corset are all empty, so the default dress covers
			// a character who has no clothing at all.
			gameObject.GetComponent<DressUpLogic>().Character.dress.sprite = defaultDress;
		}
		else
		{
			// A skirt or corset is set but no dress, so the dress layer is cleared to let those
			// separates show.
			gameObject.GetComponent<DressUpLogic>().Character.dress.sprite = defaultEmptySprite;
		}

		if (!string.IsNullOrEmpty(GlobalVariables.Instance.sock))
		{
			char[] splitter = { '#' };
			string[] parts = GlobalVariables.Instance.sock.Split(splitter);
			string category = parts[0];
			string itemName = parts[1];
			int itemValue = System.Int32.Parse(parts[2]);
			Sprite[] sprites = Resources.LoadAll<Sprite>( "Items" + "/" + category + "/" + itemName);
			gameObject.GetComponent<DressUpLogic>().Character.sockLeft.sprite = sprites[itemValue];
			// Socks and shoes are stored as left/right pairs, so the index names the left sprite
			// and the next one is the right; "Socks#Stripe#4" uses sprites[4] and sprites[5], so
			// the array needs at least index + 2 entries.
			gameObject.GetComponent<DressUpLogic>().Character.sockRight.sprite = sprites[itemValue+1];
		}
		else
		{
			gameObject.GetComponent<DressUpLogic>().Character.sockLeft.sprite = defaultEmptySprite;
			gameObject.GetComponent<DressUpLogic>().Character.sockRight.sprite = defaultEmptySprite;
		}

		if (!string.IsNullOrEmpty(GlobalVariables.Instance.shoe))
		{
			char[] splitter = { '#' };
			string[] parts = GlobalVariables.Instance.shoe.Split(splitter);
			string category = parts[0];
			string itemName = parts[1];
			int itemValue = System.Int32.Parse(parts[2]);
			Sprite[] sprites = Resources.LoadAll<Sprite>( "Items" + "/" + category + "/" + itemName);
			gameObject.GetComponent<DressUpLogic>().Character.shoeLeft.sprite = sprites[itemValue];
			// Same left/right pairing as socks: index for the left shoe, index + 1 for the right.
			gameObject.GetComponent<DressUpLogic>().Character.shoeRight.sprite = sprites[itemValue+1];
		}
		else
		{
			gameObject.GetComponent<DressUpLogic>().Character.shoeLeft.sprite = defaultEmptySprite;
			gameObject.GetComponent<DressUpLogic>().Character.shoeRight.sprite = defaultEmptySprite;
		}

		if (!string.IsNullOrEmpty(GlobalVariables.Instance.bracelet))
		{
			char[] splitter = { '#' };
			string[] parts = GlobalVariables.Instance.bracelet.Split(splitter);
			string category = parts[0];
			string itemName = parts[1];
			int itemValue = System.Int32.Parse(parts[2]);
			Sprite[] sprites = Resources.LoadAll<Sprite>( "Items" + "/" + category + "/" + itemName);
			gameObject.GetComponent<DressUpLogic>().Character.bracelet.sprite = sprites[itemValue];
		}
		else
		{
			gameObject.GetComponent<DressUpLogic>().Character.bracelet.sprite = defaultEmptySprite;
		}

		if (!string.IsNullOrEmpty(GlobalVariables.Instance.bag))
		{
			char[] splitter = { '#' };
			string[] parts = GlobalVariables.Instance.bag.Split(splitter);
			string category = parts[0];
			string itemName = parts[1];
			int itemValue = System.Int32.Parse(parts[2]);
			Sprite[] sprites = Resources.LoadAll<Sprite>( "Items" + "/" + category + "/" + itemName);
			gameObject.GetComponent<DressUpLogic>().Character.bag.sprite = sprites[itemValue];
		}
		else
		{
			gameObject.GetComponent<DressUpLogic>().Character.bag.sprite = defaultEmptySprite;
		}
	}
}
