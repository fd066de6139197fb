/*
 * Represents one cell of the G12 board: it stores its grid position, type and state, and shows the
 * sprite for its type. Mouse down, enter and up events are forwarded through delegates bound in
 * Start to the G12GameManager on "@GM", which decides how paths grow and calls back SetFixCard,
 * SelectCard or UnselectCard to change the card.
 */
using UnityEngine;

public class G12Card : MonoBehaviour
{

    public enum CARD_TYPE { NONE = -1, BLOCK, TYPE1, TYPE2 };
    public enum CARD_STATE { UNSELECT = -1, SELECT, FIX };

    // contain card information.

    // sprite for card image. 
    public SpriteRenderer _cardImage;
    public Sprite _normalImage;
    public Sprite _blockImage;
    public Sprite _selectImage1;
    public Sprite _selectImage2;

    private G12GameManager _gameManager;

    private MouseDownDelegate _mouseDown;
    private MouseEnterDelegate _mouseEnter;
    private MouseUpDelegate _mouseUp;

    // card type.
    public CARD_TYPE _cardType = CARD_TYPE.NONE;
    // card state.
    public CARD_STATE _cardState = CARD_STATE.UNSELECT;

    // card position on playing board.
    public CardPos _pos;
    /// <summary>
    /// x is the row and y the column of the board grid, the same order as the manager's position
    /// tables and G12StageManager.stagePosition.
    /// </summary>
    public struct CardPos {
        public CardPos(int posX, int posY)
        {
            x = posX;
            y = posY;
        }
        public int x;
        public int y;
    }

    // text for print number.
    public TextMesh _text;

	// Use this for initialization
	void Start ()
	{
        // The mouse handlers below call these delegates, so Start must have run before the card
        // receives mouse events.
        _gameManager = GameObject.Find("@GM").GetComponent<G12GameManager>();
        _mouseDown = new MouseDownDelegate(_gameManager.MouseDownDelegate);
        _mouseEnter = new MouseEnterDelegate(_gameManager.MouseEnterDelegate);
        _mouseUp = new MouseUpDelegate(_gameManager.MouseUpDelegate);
    }
	
	// Update is called once per frame
	void Update ()
	{
	    for(int i=0; i<Input.touchCount; i++)
        {
            if(Input.GetTouch(i).phase == TouchPhase.Began)
            {
                
            }
            else if (Input.GetTouch(i).phase == TouchPhase.Moved)
            {

            }
            else if (Input.GetTouch(i).phase == TouchPhase.Ended)
            {
            
            }
        }
	}

    /// <summary>
    /// NONE shows the plain sprite, BLOCK the block sprite, and TYPE1 and TYPE2 each their own
    /// selection sprite.
    /// </summary>
    private void ChangeCardImage(CARD_TYPE type)
    {
        switch (type)
        {
            case CARD_TYPE.NONE:
                _cardImage.sprite = _normalImage;
                break;
            case CARD_TYPE.BLOCK:
                _cardImage.sprite = _blockImage;
                break;
            case CARD_TYPE.TYPE1:
                _cardImage.sprite = _selectImage1;
                break;
            case CARD_TYPE.TYPE2:
                _cardImage.sprite = _selectImage2;
                break;
        }
    }

    /// <summary>
    /// Used for cards placed by the stage data; it differs from SelectCard only in the stored
    /// state, FIX instead of SELECT.
    /// </summary>
    public void SetFixCard(CARD_TYPE type)
    {
        _cardType = type;
        _cardState = CARD_STATE.FIX;

        ChangeCardImage(type);
    }

    public void SelectCard(CARD_TYPE type)
    {
        _cardType = type;
        _cardState = CARD_STATE.SELECT;

        ChangeCardImage(type);
    }

    /// <summary>
    /// Returns the card to the NONE type, which the manager treats as free for a path to enter.
    /// </summary>
    public void UnselectCard()
    {
        _cardState = CARD_STATE.UNSELECT;
        _cardType = CARD_TYPE.NONE;

        ChangeCardImage(CARD_TYPE.NONE);
    }

    public void OnClick(G12Card card)
    {
        Debug.Log("!!!!");
    }

    void OnMouseDown()
    {
        _mouseDown(this);
    }

    void OnMouseEnter()
    {
        _mouseEnter(this);
    }

    void OnMouseUp()
    {
        _mouseUp(this);
    }
}
