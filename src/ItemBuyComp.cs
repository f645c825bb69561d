/*
 * Fills the purchase-complete window from PlayerPrefs. A BUYITEM value of 1 shows the first item's
 * image and totals; any other value, including an unset key, shows the second item's. Counts
 * appear as a free-plus-paid total followed by each part.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBuyComp : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void ReWriteInfo()
	{
		if (PlayerPrefs.GetInt("BUYITEM") == 1)
		{
			this.itemBuyImage1.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			this.itemBuyImage2.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
			this.explain.text = "毒キノコ 30個セットを\n購入しました。";
			this.explain2.text = "毒キノコ✖" + (PlayerPrefs.GetInt("ITEM_HAVE_FREE1") + PlayerPrefs.GetInt("ITEM_HAVE1")) + "(無料:" + PlayerPrefs.GetInt("ITEM_HAVE_FREE1") + "/課金:" + PlayerPrefs.GetInt("ITEM_HAVE1") + ")";
			return;
		}
		this.itemBuyImage1.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		this.itemBuyImage2.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		this.explain2.text = "葉っぱ✖" + (PlayerPrefs.GetInt("ITEM_HAVE_FREE2") + PlayerPrefs.GetInt("ITEM_HAVE2")) + "(無料:" + PlayerPrefs.GetInt("ITEM_HAVE_FREE2") + "/課金:" + PlayerPrefs.GetInt("ITEM_HAVE2") + ")";
		this.explain.text = "葉っぱ 30個セットを\n購入しました！";
	}

	public void ClosedWin()
	{
		this.selfWin.SetActive(false);
	}

	public GameObject selfWin;

	public Image itemBuyImage1;

	public Image itemBuyImage2;

	public Text explain;

	public Text explain2;
}
