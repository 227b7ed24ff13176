/*
 * Shows or hides the character's hat, back and amulet pieces according to MatchManager's choices.
 * Controller id 5 hides all three; otherwise each piece without a chosen atlas or sprite is
 * hidden. Hat and back textures go through MaterialPropertyBlocks, which LateUpdate applies to
 * their renderers every frame, while the amulet sprite is set only once.
 */
using UnityEngine;

public class scr_DogRopa : MonoBehaviour {
    public Renderer rnd_hat;
    public Renderer rnd_back;
    public SpriteRenderer rnd_amulet;

    private MaterialPropertyBlock block_hat;
    private MaterialPropertyBlock block_back;

    void Awake ()
    {
        if (MatchManager.Dog_IDController == 5)
        {            
            rnd_hat.gameObject.SetActive(false);
            rnd_back.gameObject.SetActive(false);
            rnd_amulet.gameObject.SetActive(false);
        }
        else
        {
            if (MatchManager.Dog_Atlas_Hat != null)
            {
                block_hat = new MaterialPropertyBlock();
                block_hat.SetTexture("_MainTex", MatchManager.Dog_Atlas_Hat);
                enabled = true;
            }
            else
            {
                rnd_hat.gameObject.SetActive(false);
            }
            if (MatchManager.Dog_Atlas_Back != null)
            {
                block_back = new MaterialPropertyBlock();
                block_back.SetTexture("_MainTex", MatchManager.Dog_Atlas_Back);
                enabled = true;
            }
            else
            {
                rnd_back.gameObject.SetActive(false);
            }
            if (MatchManager.Dog_Atlas_Amulet != null)
            {
                rnd_amulet.sprite = MatchManager.Dog_Atlas_Amulet;
            }
            else
            {
                rnd_amulet.gameObject.SetActive(false);
            }
        }


    }

    void LateUpdate ()
    {

        // A null block means that piece was hidden in Awake, so it is skipped.
        if (block_hat != null)
        {
            rnd_hat.SetPropertyBlock(block_hat);
        }

        if (block_back != null)
        {
            rnd_back.SetPropertyBlock(block_back);
        }
    }
}
