using UnityEngine;

public class CharisoAd : MonoBehaviour
{

    public GameObject adPannel;
    public GameObject adBtn;
    public GameObject adCBtn;
    public GameObject btnChari1;
    public GameObject btnChari2;
    public GameObject btnChari3;
    public GameObject btnChari4;
    public GameObject btnChari5;
    public GameObject btnChari6;
    public GameObject btnChari7;
    public GameObject btnChari8;
    public GameObject btnChari9;
    public GameObject btnChari10;



    /// <summary>
    /// Mirrors the panel's visibility. Start sets it to false without hiding adPannel, so a panel
    /// left active in the scene stays visible until the second press.
    /// </summary>
    private bool isShowPannel;

    // Use this for initialization
    void Start()
    {

        this.isShowPannel = false;
        adCBtn.SetActive(false);

        // The ninth and tenth buttons start hidden, and nothing in this class shows them again.
        btnChari9.SetActive(false);
        btnChari10.SetActive(false);


    }

    // Update is called once per frame
    void Update()
    {


    }
    /// <summary>
    /// Each handler is public so a UI Button can call it, and each one only opens a single fixed
    /// store page.
    /// </summary>
    public void OnClickedGansoChariso()
    {
        Application.OpenURL("market://details?id=com.solrefen.charisoOrigin");
    }


    public void OnClickedChari3rd()
    {
        Application.OpenURL("market://details?id=com.solrefen.chariso3rdrace");
    }

    public void OnClickedChariNew()
    {
        Application.OpenURL("market://details?id=com.solrefen.charisodx");
    }

    public void OnClickedChari3d1()
    {
        Application.OpenURL("market://details?id=com.solrefen.chariso3d");
    }

    public void OnClickedChari3d2()
    {
        Application.OpenURL("market://details?id=com.solrefen.chariso3dii");
    }

    public void OnClickedChari3d3()
    {
        Application.OpenURL("market://details?id=com.solrefen.chariso3diii");
    }



    public void OnClickedChariDx1()
    {
        Application.OpenURL("market://details?id=com.solrefen.charisodx");
    }

    public void OnClickedChariDx2()
    {
        Application.OpenURL("market://details?id=com.solrefen.charisodx2");
    }

    public void OnClickedChariGU()
    {
        Application.OpenURL("market://details?id=com.solrefen.wizardchariso");
    }


    public void OnClickedChariPZL()
    {
        Application.OpenURL("market://details?id=com.solrefen.wizardcharisolite");
    }

    public void OnClickedChariPZ()
    {
        Application.OpenURL("market://details?id=com.solrefen.wizardcharisolite");
    }



    /// <summary>
    /// Opens the developer's listing in the store rather than a single app.
    /// </summary>
    public void OnClickedMore()
    {
        Application.OpenURL("market://play.google.com/store/apps/developer?id=Solrefen%20Corporation&hl=ja");
    }



    /// <summary>
    /// Each press flips the state, and adBtn and adCBtn swap so that only one of the open and close
    /// buttons is visible.
    /// </summary>
    public void OnButtonClicked()
    {


        if (!this.isShowPannel)
        {
            this.isShowPannel = true;
            this.adPannel.SetActive(true);
            this.adBtn.SetActive(false);
            this.adCBtn.SetActive(true);
        }
        else
        {
            this.isShowPannel = false;
            this.adPannel.SetActive(false);
            this.adBtn.SetActive(true);
            this.adCBtn.SetActive(false);
        }

    }

}
