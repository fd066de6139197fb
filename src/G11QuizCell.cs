/*
 * Draws one cell of a quiz: SetValue writes its text and, through SetType, shows the cell's Image
 * only for BLOCK, while Update resizes the cell to fit the text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class G11QuizCell : MonoBehaviour
{

    public enum QUIZBLOCK_TYPE {NONE=-1, NORMAL, BLOCK};

    public Text _text;
    public QUIZBLOCK_TYPE _type = QUIZBLOCK_TYPE.NONE;

    void Update()
    {
        if (_text.text.Length > 0)
        {
            // Width starts at 60 and grows 30 per extra character, so "123" gives 120 by 64; empty
            // or one-character text stays 60 by 64.
            GetComponent<RectTransform>().sizeDelta = new Vector2(60 + 30 * (_text.text.Length - 1), 64);
        }
        else
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(60, 64);
        }
    }

    // Change QuizCell sprite.
    public void SetType(QUIZBLOCK_TYPE type)
    {
        // NORMAL and NONE both hide the image.
        switch (type)
        {
            case QUIZBLOCK_TYPE.NORMAL:
                GetComponent<Image>().enabled = false;
                break;
            case QUIZBLOCK_TYPE.BLOCK:
                GetComponent<Image>().enabled = true;
                break;
            case QUIZBLOCK_TYPE.NONE:
                GetComponent<Image>().enabled = false;
                break;
            default:
                break;
        }
    }

    // Reset and Set
    public void SetValue(string strVal, QUIZBLOCK_TYPE type = QUIZBLOCK_TYPE.NORMAL)
    {
        SetType(type);
        if (strVal != null)
        {
            _text.text = strVal;
        }
        else
        {
            _text.text = string.Empty;
        }
    }

}
