/*
 * Holds one gift slot's visuals (name text, sprite, star row, particles) and the setters used by
 * the result and level-select screens.
 */
using UnityEngine;

public class GiftItemData : MonoBehaviour
{
    public GameObject GiftName;
    public tk2dSprite GiftSprite;
    public Transform StarTran;
    public ParticleSystem  PS;
    public void SetGiftName(string name)
    {
        GiftName.GetComponent<TextMesh>().text = name;
        GiftName.GetComponent<TextLayer>().ApplyWordEffect();
    }

    public void SetGiftSprite(string name)
    {
        GiftSprite.SetSprite(name);
    }

    /// <summary>
    /// Expects Star0 to Star4 under StarTran: stars below num are shown and the rest hidden, so num
    /// 3 lights three of five.
    /// </summary>
    public void SetStar(int num)
    {
        for (int i = 0; i < num; i++)
        {
            StarTran.FindChild("Star" + i).gameObject.SetActive(true);
        }
        for (int i = num; i < 5; i++)
        {
            StarTran.FindChild("Star" + i).gameObject.SetActive(false);
        }
    }

    public void ShowParticleEffect()
    {
        PS.Play();
    }
}
