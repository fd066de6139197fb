/*
 * A UI card whose text shows a name from a small name/colour table. The text is tinted with that
 * entry's own colour or with a different entry's colour, and _isCorrectCard records which. The
 * card is dragged only horizontally and reports moves and release to the G10GameManager found on
 * "GameCanvas".
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class G10Card : MonoBehaviour
{
    public Text _cardText;
    public G10GameManager _gameManager;

    public bool _isCorrectCard;

    /// <summary>
    /// Entries pair a display name with an RGBA colour. Matching means the text's name and tint
    /// come from the same entry.
    /// </summary>
    CardColor[] cardColors = new CardColor[]
    {
        new CardColor ("빨간색",1,0,0,1),
        new CardColor ("파란색",0,0,1,1),
        new CardColor ("초록색",0,1,0,1),
    };
    
    private float _distance;
    private Vector3 _offset;
    
    // Use this for initialization
    void Start ()
    {
        _gameManager = GameObject.Find("GameCanvas").GetComponent<G10GameManager>();
    }
	
    // Update is called once per frame
    void Update () {
		
    }

    public void SetAnswerType(bool correct)
    {
        _isCorrectCard = correct;
        
        List<CardColor> colorList = cardColors.ToList();
        
        // Correct card: name and tint both come from the same entry.
        if (correct)
        {
            int colorindex = Random.Range(0, colorList.Count);
            _cardText.text = colorList[colorindex].name;
            _cardText.color = colorList[colorindex].color;
        }
        else
        {
            int colorindex = Random.Range(0, colorList.Count);
            _cardText.text = colorList[colorindex].name;
            // Removing the chosen entry first means the tint always comes from another entry. With
            // three entries it is one of the other two.
            colorList.RemoveAt(colorindex);
            
            colorindex = Random.Range(0, colorList.Count);
            _cardText.color = colorList[colorindex].color;
        }
    }

    public void StartDrag()
    {
        // Stores the horizontal gap between the card and the pointer, so the card keeps that gap
        // while dragged instead of jumping to the pointer.
        _distance = transform.position.x - Input.mousePosition.x;
    }

    public void Drag()
    {
        float posX = Input.mousePosition.x;
        // Only x follows the pointer; y is kept and z is forced to 0.
        transform.position = new Vector3 (posX + _distance, transform.position.y, 0);
        _gameManager.MoveSelectedCard(this.gameObject);
    }

    public void EndDrag()
    {
        _gameManager.UnselectedCard(this.gameObject);
    }
}
public struct CardColor
{
    public string name;
    public Color color;

    public CardColor(string newName, float red, float green, float blue, float alpha)
    {
        name = newName;
        color = new Color(red, green, blue, alpha);
    }
}
