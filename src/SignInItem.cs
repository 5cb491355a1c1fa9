/*
 * Displays one day of the sign-in panel and pays its award. A Jewel, Golden or Energy type shows a
 * currency icon and amount; any other type string is parsed as a base id and shows that item with
 * its stars.
 */
using UnityEngine;
using Holoville.HOTween;

public class SignInItem : MonoBehaviour 
{
    public tk2dSprite SignInBG;

    public tk2dSprite CostType;

    public TextMesh Cost;

    public GameObject HasSignIn;

    public tk2dSprite WeaponType;

    public Transform Stars;

    private int BaseId;

    private string Type;

    private string CostNum;

    public void InitData(string costType,string cost,bool hasSignIn)
    {
        Type = costType;
        CostNum = cost;
        if (Type.CompareTo("Jewel") == 0)
        {
            CostType.SetSprite("jewel");
        }
        else if (Type.CompareTo("Golden") == 0)
        {
            CostType.SetSprite("golden");
        }
        else if (Type.CompareTo("Energy") == 0)
        {
            CostType.SetSprite("energy");
        }
        else {
            //装备奖励
            BaseId = int.Parse(Type);
        }


        // BaseId stays 0 for the three currency types; for any other type, Type must parse as an
        // integer, or int.Parse throws.
        if (BaseId != 0)
        {
            WeaponType.gameObject.SetActive(true);
            CostType.gameObject.SetActive(false);
            WeaponType.SetSprite(BaseData.Instance.GetPackageSprite(BaseId));
            int step = IDTool.GetStep(BaseId);
            for (int i = 0; i < Stars.childCount; i++)
            {
                // Lights the first step stars of the row, e.g. step 2 lights two.
                if (i < step)
                {
                    Stars.GetChild(i).gameObject.SetActive(true);
                }
                else {
                    Stars.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            WeaponType.gameObject.SetActive(false);
            CostType.gameObject.SetActive(true);
            Cost.text = CostNum;
        }

        if (hasSignIn)
        {
            SignInBG.SetSprite("SignInBox_get");
            HasSignIn.SetActive(true);

        }
        else {
            SignInBG.SetSprite("SignInBox");
            HasSignIn.SetActive(false);
        }
    }

    public void ShowSignInEffect()
    {
        HasSignIn.SetActive(true);
        // Scales the mark from five times its size down to its current scale over one second, then
        // Shake switches the background to the claimed sprite.
        Holoville.HOTween.HOTween.From(HasSignIn.transform, 1.0f, new TweenParms().Prop("localScale", new Vector3(5f, 5f)).Ease(EaseType.EaseInExpo).OnComplete(Shake));
        
    }

    public void GetAward()
    {
        // Currency amounts are parsed from CostNum only when the award is claimed; any other type
        // adds BaseId to the package.
        if (Type.CompareTo("Jewel") == 0)
        {
            PlayerData.Instance.AddJewelByGame(int.Parse(CostNum));
        }
        else if (Type.CompareTo("Golden") == 0)
        {
            PlayerData.Instance.AddGoldenByGame(int.Parse(CostNum));
        }
        else if (Type.CompareTo("Energy") == 0)
        {
            PlayerData.Instance.AddEnergy(int.Parse(CostNum));
        }
        else
        {
            PlayerData.Instance.AddPackageObj(BaseId);
        }
    }

    void Shake()
    {
        SignInBG.SetSprite("SignInBox_get");
        GetComponent<Shake>().Play(0.5f, 3f);
    }
}
