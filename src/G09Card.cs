/*
 * A tappable card that flips between its back and front with DOTween scale tweens and toggles a
 * check mark when clicked. Each click is passed to the manager on the object named "@GM" through a
 * delegate bound in Start: the card itself when ticked, null when unticked. Clicks count only
 * while that manager's state is IDLE.
 */
using UnityEngine;
using DG.Tweening;

public class G09Card : MonoBehaviour
{
    /// <summary>
    /// Set by the manager each round: 1 for a card the player must tick, -1 for one that must be
    /// left alone.
    /// </summary>
    public int _tagNum;
    public GameObject _checkMark;
    public GameObject _backSide;
    public GameObject _frontSide;

    private G09GameManager _gameManager;

    private G09OnClickDelegate onClickShape;
    private void Awake()
    {
    }

    void Start()
    {
        // OnMouseDown reads both _gameManager and onClickShape, so clicks only work once Start has
        // bound them.
        _gameManager = GameObject.Find("@GM").GetComponent<G09GameManager>();
        onClickShape = new G09OnClickDelegate(_gameManager.OnClickShape);
    }

    void OnMouseDown()
    {
        if(_gameManager._state != GameManager.STATE.IDLE)
            return;
        
        // The check mark's active state is the card's only record of being selected.
        // activeInHierarchy is also false if a parent is inactive.
        if (!_checkMark.activeInHierarchy)
        {
            SetSelected(true);
            onClickShape(this);
        }
        else
        {
            SetSelected(false);
            // A null report tells the manager the card was unticked, so it gives the count back.
            onClickShape(null);
        }
    }
    
    public void SetSelected(bool active)
    {
        _checkMark.SetActive(active);
    }
    
    /// <summary>
    /// A flip is two 0.2 s steps: the visible side shrinks to zero width, then the other side grows
    /// to full width, 0.4 s in all. The collider switches at once rather than after the tween, so a
    /// card showing its back can't be clicked.
    /// </summary>
    void ShowCardFrontSide(bool show)
    {
        if (show)
        {
            Sequence s = DOTween.Sequence();
            s.Append(_backSide.transform.DOScaleX(0, 0.2f));
            s.Append(_frontSide.transform.DOScaleX(1, 0.2f));
            GetComponent<BoxCollider2D>().enabled = true;
        }
        else
        {
            Sequence s = DOTween.Sequence();
            s.Append(_frontSide.transform.DOScaleX(0, 0.2f));
            s.Append(_backSide.transform.DOScaleX(1, 0.2f));
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    public void CardBack()
    {
        ShowCardFrontSide(false);
    }
    
    public void CardFront()
    {
        ShowCardFrontSide(true);   
    }

    public void Unselect()
    {
        SetSelected(false);
    }
}
