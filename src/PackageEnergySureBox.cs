/*
 * A confirmation dialog that shows an energy amount, limits input to the dialog layer while open,
 * and runs the stored callback when confirmed. Show slides the dialog in from x = 1000 to the
 * origin. Both buttons end in Hide, which restores the default input layer and slides the dialog
 * out before deactivating it.
 */
using UnityEngine;
using Holoville.HOTween;


public class PackageEnergySureBox : MonoBehaviour {
    
    public tk2dTextMesh Num;
    public GameObject   BG;
    
    private SureHandle  Sure;
    private int         CostCount;
    private UIControl   UIControlScript;
    
    public delegate void SureHandle();
    
    public void Show(int cost, SureHandle sureCallBack)
    {
        if(UIControlScript == null)
        {
            // The UIControl is looked up once, on the first Show, and kept for later calls.
            UIControlScript = FindObjectOfType<UIControl>();
        }
        UIControlScript.SetEventLayer(UIControl.EventLayer.OnlyDialogLayer);
        Sure                = sureCallBack;
        CostCount = cost;
        Num.text = CostCount.ToString();
        BG.SetActive(true);
        gameObject.SetActive(true);
        // Setting the position to zero first makes HOTween.From animate from x = 1000 back to the
        // origin.
        transform.position = Vector3.zero;
        HOTween.From(transform, 0.4f, new TweenParms().Prop("position",new Vector3(1000,0,0)).Ease(EaseType.EaseInOutBack));
    }
    
    private void Hide()
    {
         UIControlScript.SetEventLayer(UIControl.EventLayer.Defaut);
        // The callback is dropped on every close, so a later confirm cannot run an old callback
        // again.
        Sure = null;
        HOTween.To(transform, 0.3f, new TweenParms().Prop("position",new Vector3(1000,0,0)).OnComplete(HideCallBack).Ease(EaseType.EaseInOutBack));
    }
    
    private void HideCallBack()
    {
        gameObject.SetActive(false);
        BG.SetActive(false);
    }
    
    private void SureOnClick()
    {
        if(Sure != null)
        {
            Sure();   
        }
        Hide();
    }
    
    private void CancleOnClick()
    {
        Hide();
    }
    
}
