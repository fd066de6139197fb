/*
 * Runs a path-drawing board game: each stage is a TextAsset for the chosen level, parsed by
 * G12StageManager into a grid of 'a', 'b' and 'x' cells, from which SetCards builds one G12Card
 * per cell. The player presses the head of the type1 or type2 path and drags over free
 * neighbouring cards; each step appends the card to that type's history list and a connector line
 * to the matching line list. Releasing on a path card without dragging cuts the path back. The
 * stage clears when the path lengths equal blockA and blockB.
 */
using UnityEngine;
using System.Collections.Generic;

public class G12GameManager : GameManager
{
    // prefab of card.
    public GameObject _exampleCardPref;
    // parent of card. It was made for the convenience of managing card.
    public GameObject _cardParent;
    // Prefab of type1 or type2 connect line.
    public GameObject _connectLineA;
    public GameObject _connectLineB;

    // When a new game starts, cardboard data are shuffled.
    public TextAsset[] _stageDataText_1;
    public TextAsset[] _stageDataText_2;
    public TextAsset[] _stageDataText_3;
    /// <summary>
    /// Points at the chosen level's array, not a copy, so StartGame's shuffle reorders that level's
    /// own array in place and the order persists into later games.
    /// </summary>
    public TextAsset[] _stageDataText;

    /// <summary>
    /// Index of the next stage in _stageDataText; each GenerateQuestion loads that stage and then
    /// advances it.
    /// </summary>
    private int _stageIdx;

    // parses card and block data from TextAsset.
    private G12StageManager _stageManager;

    // Data on cards that are currently selected
    private G12Card _lastSelectedCard;
    /// <summary>
    /// Set to the pressed card on every mouse down and cleared once the pointer enters another
    /// card, so at mouse up it still matches only for a press without a drag.
    /// </summary>
    private G12Card _removeSelectedCard;

    // Line Prefabs that connect type1 or type2 cards
    private List<GameObject> _connectLineHistoryA = new List<GameObject>();
    /// <summary>
    /// Each drag step adds one card and one line together, so when a path starts from a single
    /// fixed card, line k joins history cards k and k+1.
    /// </summary>
    private List<GameObject> _connectLineHistoryB = new List<GameObject>();
    // Line Histoy that connect type1 or type2 cards
    private List<G12Card> _cardType1History = new List<G12Card>();
    /// <summary>
    /// SetCards seeds these with the fixed 'a' and 'b' cards in scan order; drag steps append and
    /// removeCardHistory cuts the tail. The last entry is the path head, the only card a press can
    /// extend from.
    /// </summary>
    private List<G12Card> _cardType2History = new List<G12Card>();
    // total created prefab game object.
    private List<GameObject> _totalCard = new List<GameObject>();

    // 2 x 3 card board mapping position value.
    private static readonly Vector3[,] _cardPosType2x3 = new Vector3[,] {
        {new Vector3(-1.2f, 0.6f, 0), new Vector3(0, 0.6f, 0), new Vector3(1.2f, 0.6f, 0)},
        {new Vector3(-1.2f, -0.6f, 0), new Vector3(0, -0.6f, 0), new Vector3(1.2f, -0.6f, 0)}
    };
    // 3 x 3 card board mapping position value.
    private static readonly Vector3[,] _cardPosType3x3 = new Vector3[,] {
        {new Vector3(-1.2f, 1.2f, 0), new Vector3(0, 1.2f, 0), new Vector3(1.2f, 1.2f, 0)},
        {new Vector3(-1.2f, 0, 0), new Vector3(0, 0, 0), new Vector3(1.2f, 0, 0)},
        {new Vector3(-1.2f, -1.2f, 0), new Vector3(0, -1.2f, 0), new Vector3(1.2f, -1.2f, 0)}
    };
    // 3 x 4 card board mapping position value.
    private static readonly Vector3[,] _cardPosType3x4= new Vector3[,] {
        {new Vector3(-1.8f, 1.2f, 0), new Vector3(-0.6f, 1.2f, 0), new Vector3(0.6f, 1.2f, 0), new Vector3(1.8f, 1.2f, 0)},
        {new Vector3(-1.8f, 0, 0), new Vector3(-0.6f, 0, 0), new Vector3(0.6f, 0, 0), new Vector3(1.8f, 0, 0)},
        {new Vector3(-1.8f, -1.2f, 0), new Vector3(-0.6f, -1.2f, 0), new Vector3(0.6f, -1.2f, 0), new Vector3(1.8f, -1.2f, 0)}
    };
    // 4 x 4 card board mapping position value.
    private static readonly Vector3[,] _cardPosType4x4 = new Vector3[,] {
        {new Vector3(-1.8f, 1.8f, 0), new Vector3(-0.6f, 1.8f, 0), new Vector3(0.6f, 1.8f, 0), new Vector3(1.8f, 1.8f, 0)},
        {new Vector3(-1.8f, 0.6f, 0), new Vector3(-0.6f, 0.6f, 0), new Vector3(0.6f, 0.6f, 0), new Vector3(1.8f, 0.6f, 0)},
        {new Vector3(-1.8f, -0.6f, 0), new Vector3(-0.6f, -0.6f, 0), new Vector3(0.6f, -0.6f, 0), new Vector3(1.8f, -0.6f, 0)},
        {new Vector3(-1.8f, -1.8f, 0), new Vector3(-0.6f, -1.8f, 0), new Vector3(0.6f, -1.8f, 0), new Vector3(1.8f, -1.8f, 0)}
    };

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    // When a game starts, cardboards are shuffled.
    public override void StartGame(int gameLevel)
    {
        // Levels 0 to 2 pick a stage array; any other value keeps whatever array _stageDataText
        // already holds.
        switch (gameLevel)
        {
            case 0:
                _stageDataText = _stageDataText_1;
                break;
            case 1:
                _stageDataText = _stageDataText_2;
                break;
            case 2:
                _stageDataText = _stageDataText_3;
                break;
            default:
                break;
        }

        for (int i = 0; i < _stageDataText.Length; i++)
        {
            TextAsset temp;
            // Fisher-Yates shuffle: Unity's integer Random.Range excludes its upper bound, so slot
            // i swaps with a random slot from i to the end, e.g. with three stages slot 0 draws
            // from 0, 1 or 2.
            int randIdx = Random.Range(i, _stageDataText.Length);

            temp = _stageDataText[i];
            _stageDataText[i] = _stageDataText[randIdx];
            _stageDataText[randIdx] = temp;
        }

        _stageIdx = 0;

        base.StartGame(gameLevel);
    }

    protected override void OpenStage(int gameLevel)
    {
    }

    protected override void CloseState()
    {

    }

    /// <summary>
    /// Each call clears the old board and builds the next stage in shuffled order.
    /// </summary>
    protected override void GenerateQuestion()
    {
        ResetCards();
        SetCards(_stageIdx);
        _stageIdx++;
    }

    // Initialize cardboard.
    private void ResetCards()
    {
        // DestroyImmediate removes the old cards and lines at once rather than at frame end, and
        // the lists are cleared only after the loops because a foreach cannot change the list it
        // walks.
        _cardType1History.Clear();
        _cardType2History.Clear();

        foreach (GameObject child in _totalCard)
        {
            DestroyImmediate(child);
        }

        foreach (GameObject line in _connectLineHistoryA)
        {
            DestroyImmediate(line);
        }

        foreach (GameObject line in _connectLineHistoryB)
        {
            DestroyImmediate(line);
        }

        _totalCard.Clear();

        _connectLineHistoryA.Clear();
        _connectLineHistoryB.Clear();
    }

    private void MakeQuestion()
    {

    }

    private void SetCards(int stageIdx)
    {
        // A fresh parser per stage keeps counts, type and grid from the previous stage from
        // carrying over.
        _stageManager = new G12StageManager();
        _stageManager.loadLevelData(_stageDataText[stageIdx]);

        // x rows by y columns, so the loops visit every stagePosition cell; a TYPENONE board
        // yields 0 by 0 and no cards.
        G12StageManager.CardMaxLen cardMatrixMaxLen = _stageManager.GetCardMatrixMaxLen();

        // Make cards. 
        for (int i = 0; i < cardMatrixMaxLen.x; i++)
        {
            for (int j = 0; j < cardMatrixMaxLen.y; j++)
            {
                GameObject card;
                G12Card g12Card;

                // Every cell gets a card, and its grid indices are stored so IsAvaliableCard can
                // test adjacency.
                card = Instantiate(_exampleCardPref, GetCardPosition(_stageManager.type, i , j), Quaternion.identity) as GameObject;
                g12Card = card.GetComponent<G12Card>();
                g12Card._pos = new G12Card.CardPos(i, j);

                // Data is assigned to position through cardboard position data file.
                if (_stageManager.stagePosition[i, j] == "a")
                {
                    g12Card.SetFixCard(G12Card.CARD_TYPE.TYPE1);
                    _cardType1History.Add(g12Card);
                    // The label shows the steps still needed, e.g. blockA 5 and this first 'a'
                    // card give history count 1 and the text "4".
                    g12Card._text.text = (_stageManager.blockA - _cardType1History.Count).ToString();
                }
                else if (_stageManager.stagePosition[i, j] == "b")
                {
                    g12Card.SetFixCard(G12Card.CARD_TYPE.TYPE2);
                    _cardType2History.Add(g12Card);
                    g12Card._text.text = (_stageManager.blockB - _cardType2History.Count).ToString();
                }
                else if (_stageManager.stagePosition[i, j] == "x")
                {
                    g12Card.SetFixCard(G12Card.CARD_TYPE.BLOCK);
                }

                // Cells holding anything else, or nothing, stay NONE and are free for paths; every
                // card is tracked so ResetCards can destroy it.
                _totalCard.Add(card);
            }
        }

        _state = STATE.IDLE;
    }

    // cardboard layout was initialized according to the position coordinates value allocated above.
    private Vector3 GetCardPosition(G12StageManager.CARDBOARD_TYPE type, int firstIndex, int secondIndex)
    {
        // Looks up the world position in the static table for the board type, first index row and
        // second column; cards sit 1.2 units apart around the origin, e.g. 3x4 row 1, column 2
        // gives (0.6, 0, 0). Unknown types return the origin.
        switch(type)
        {
            case G12StageManager.CARDBOARD_TYPE.TYPE2X3:
                return _cardPosType2x3[firstIndex, secondIndex];
            case G12StageManager.CARDBOARD_TYPE.TYPE3X3:
                return _cardPosType3x3[firstIndex, secondIndex];
            case G12StageManager.CARDBOARD_TYPE.TYPE3X4:
                return _cardPosType3x4[firstIndex, secondIndex];
            case G12StageManager.CARDBOARD_TYPE.TYPE4X4:
                return _cardPosType4x4[firstIndex, secondIndex];
            default:
                return new Vector3(0, 0, 0);
        }
    }

    // 이전으로 되돌리기 버튼 대신에 터치하여 뗏을때 입력되었던 카드 기록을 초기화 해줌.
    private void removeCardHistory(G12Card.CARD_TYPE type, int startIndex)
    {
        // Example: history [s, c1, c2, c3] with startIndex 2 unselects and blanks c2 and c3,
        // leaves [s, c1], sets c1's label to the block count minus 2, and removes lines from index
        // 1, keeping only the s-c1 line.
        List<G12Card> cardHistory = null;
        int blockCount = 0;
        int historyCount = 0;

        if (type == G12Card.CARD_TYPE.TYPE1)
        {
            cardHistory = _cardType1History;
        }
        else if (type == G12Card.CARD_TYPE.TYPE2)
        {
            cardHistory = _cardType2History;
        }

        for (int i = startIndex; i < cardHistory.Count; i++)
        {

            cardHistory[i].GetComponent<G12Card>().UnselectCard();
            cardHistory[i]._text.text = string.Empty;
        }

        // The range is removed only after the loop has reset those cards.
        cardHistory.RemoveRange(startIndex, cardHistory.Count - startIndex);

        if (type == G12Card.CARD_TYPE.TYPE1)
        {
            blockCount = _stageManager.blockA;
            historyCount = _cardType1History.Count;
        }
        else if (type == G12Card.CARD_TYPE.TYPE2)
        {
            blockCount = _stageManager.blockB;
            historyCount = _cardType2History.Count;
        }

        // Callers pass startIndex above 0, so at least one card remains and the new head can take
        // the remaining-steps label.
        G12Card latestCard = cardHistory[cardHistory.Count - 1];

        latestCard._text.text = (blockCount - historyCount).ToString();

        // Line startIndex-1 joined the new head to the first removed card, so lines from there on
        // go too.
        removeLineHistory(type, startIndex - 1);
    }

    // 포인터 선 기록을 초기화 해줌.
    private void removeLineHistory(G12Card.CARD_TYPE type, int startIndex)
    {
        List<GameObject> connectLineHistory = null;

        if (type == G12Card.CARD_TYPE.TYPE1)
        {
            connectLineHistory = _connectLineHistoryA;
        }
        else if (type == G12Card.CARD_TYPE.TYPE2)
        {
            connectLineHistory = _connectLineHistoryB;
        }

        Debug.Log("Line Remove [" + startIndex + "][" + connectLineHistory.Count + "]");

        // Lines are destroyed before the list is trimmed, so none stays in the scene without a
        // list entry.
        for (int i = startIndex; i < connectLineHistory.Count; i++)
        {
            DestroyImmediate(connectLineHistory[i]);
        }

        connectLineHistory.RemoveRange(startIndex, connectLineHistory.Count - startIndex);
    }

    // 터치하여 움직였던 카드 위치가 유효한 지 판별하는 내용.
    private bool IsAvaliableCard(G12Card card)
    {
        // A target is valid only during a drag, while the head's path is still shorter than its
        // block count, and when it is an orthogonal neighbour of the head.
        if(_lastSelectedCard == null)
        {
            return false;
        }

        bool isAvaliable = false;

        if(_lastSelectedCard._cardType == G12Card.CARD_TYPE.TYPE1)
        {
            if(_cardType1History.Count >= _stageManager.blockA)
            {
                return false;
            }
        }
        else if(_lastSelectedCard._cardType == G12Card.CARD_TYPE.TYPE2)
        {
            if(_cardType2History.Count >= _stageManager.blockB)
            {
                return false;
            }

        }

        int x = _lastSelectedCard._pos.x;
        int y = _lastSelectedCard._pos.y;

        int minX = x - 1;
        int maxX = x + 1;
        int minY = y - 1;
        int maxY = y + 1;

        // pos.x is the row: the first test keeps the column and allows a row step of one, the
        // second keeps the row and allows a column step of one. From (1,1), (0,1) and (1,2) pass
        // while the diagonal (2,2) fails both.
        if (card._pos.y == _lastSelectedCard._pos.y && card._pos.x >= minX && card._pos.x <= maxX)
        {
            isAvaliable = true;
        }
        else if (card._pos.x == _lastSelectedCard._pos.x && card._pos.y >= minY && card._pos.y <= maxY)
        {
            isAvaliable = true;
        }
        else
        {
            isAvaliable = false;
        }

        return isAvaliable;
    }

    public void MouseDownDelegate(G12Card card)
    {
        Debug.Log("MouseDownDelegate");
        // Only the head of a path starts a drag; pressing any other card does not start one. Every
        // TYPE1 or TYPE2 card sits in its history list, so the list indexed here is non-empty.
        switch(card._cardType)
        {
            case G12Card.CARD_TYPE.TYPE1:
                if(_cardType1History[_cardType1History.Count - 1] == card)
                {
                    _lastSelectedCard = card;
                }
                break;
            case G12Card.CARD_TYPE.TYPE2:
                if (_cardType2History[_cardType2History.Count - 1] == card)
                {
                    _lastSelectedCard = card;
                }
                break;
            default:
                break;
        }

        // Recorded for every press, including empty and block cards, so a release without a drag
        // can undo from a path card.
        _removeSelectedCard = card;
    }

    public void MouseEnterDelegate(G12Card card)
    {
        Debug.Log("MouseEnterDelegate");
        if (_lastSelectedCard == null)
        {
            return;
        }

        if (_lastSelectedCard == card)
        {
            return;
        }

        // OnMouseUp goes to the pressed card wherever the drag ends, so leaving it marks the press
        // as a drag, whose release must not undo.
        _removeSelectedCard = null;

        // Entering a card already on a path, or a block, ends the drag; the player must press the
        // head again to continue.
        if (card._cardType != G12Card.CARD_TYPE.NONE)
        {
            Debug.Log("Unavailable-1");
            _lastSelectedCard = null;

            return;
        }

        if (!IsAvaliableCard(card))
        {
            Debug.Log("Unavailable-2");
            _lastSelectedCard = null;

            return;
        }

        switch (_lastSelectedCard._cardType)
        {
            case G12Card.CARD_TYPE.TYPE1:
                // The entered card joins the head's path, a line links the two, and the
                // remaining-steps label moves from the old head to the new one, e.g. blockA 5 with
                // four cards now in the history shows "1".
                card.SelectCard(_lastSelectedCard._cardType);
                _cardType1History.Add(card);

                GameObject typeALine = DrawConnectLine(_lastSelectedCard, card);
                _connectLineHistoryA.Add(typeALine);

                _lastSelectedCard._text.text = string.Empty;
                card._text.text = (_stageManager.blockA - _cardType1History.Count).ToString();

                // The entered card becomes the head, so the same drag can keep extending the path.
                _lastSelectedCard = card;

                CheckClearStage();

                break;
            case G12Card.CARD_TYPE.TYPE2:
                card.SelectCard(_lastSelectedCard._cardType);
                _cardType2History.Add(card);

                GameObject typeBLine = DrawConnectLine(_lastSelectedCard, card);
                _connectLineHistoryB.Add(typeBLine);

                _lastSelectedCard._text.text = string.Empty;
                card._text.text = (_stageManager.blockB - _cardType2History.Count).ToString();

                _lastSelectedCard = card;

                CheckClearStage();

                break;
            default:
                break;
        }
    }

    public void MouseUpDelegate(G12Card card)
    {
        Debug.Log("MouseUpDelegate");
        // Only a press released without entering another card matches here; index 0 is never cut,
        // so the first card of a path always stays.
        if (_removeSelectedCard == card)
        {
            switch (card._cardType)
            {
                case G12Card.CARD_TYPE.TYPE1:
                    Debug.Log("A");
                    int typeAIndex = _cardType1History.IndexOf(card);
                    if (typeAIndex > 0)
                    {
                        removeCardHistory(G12Card.CARD_TYPE.TYPE1, typeAIndex);
                    }
                    break;
                case G12Card.CARD_TYPE.TYPE2:
                    Debug.Log("B");
                    int typeBIndex = _cardType2History.IndexOf(card);
                    if (typeBIndex > 0)
                    {
                        removeCardHistory(G12Card.CARD_TYPE.TYPE2, typeBIndex);
                    }
                    break;
                default:
                    break;
            }
        }

        _removeSelectedCard = null;
        _lastSelectedCard = null;
    }

    // 카드 히스토리 중 블럭 카드와 동일한 개수가 카드보드에 존재하면 정답.
    private void CheckClearStage()
    {
        // Both paths must be exactly full, e.g. with blockA 4 and blockB 3 the stage clears on the
        // step that makes the lists 4 and 3 long; IsCorrect is inherited.
        if (_cardType1History.Count == _stageManager.blockA && _cardType2History.Count == _stageManager.blockB)
        {
            IsCorrect(true);
        }
    }

    // 선택한 카드보드 위치에 도달하면 가운데 방점을 찍는 형태의 포인터 선을 그어서 현재 위치를 표시해 줌.
    private GameObject DrawConnectLine(G12Card prevCard, G12Card currCard)
    {
        Vector3 posA = prevCard.transform.position;
        Vector3 posB = currCard.transform.position;

        GameObject connectLine;
        GameObject connectPrefab = null;

        if (currCard._cardType == G12Card.CARD_TYPE.TYPE1)
        {
            connectPrefab = _connectLineA;
        }
        else if (currCard._cardType == G12Card.CARD_TYPE.TYPE2)
        {
            connectPrefab = _connectLineB;
        }

        // The line is placed midway between the two cards.
        if (posA.x == posB.x)
        {
            // Same x means vertical neighbours: the line is rotated 90 degrees and centred between
            // them, e.g. y 0.6 and -0.6 give y 0. Positions come from the shared tables, so equal
            // coordinates compare exactly.
            float posY = (posA.y + posB.y) / 2.0f;

            connectLine = Instantiate(connectPrefab, new Vector3(posB.x, posY, 0), Quaternion.Euler(0, 0, 90)) as GameObject;
        }
        else if (posA.y == posB.y)
        {
            float posX = (posA.x + posB.x) / 2.0f;

            connectLine = Instantiate(connectPrefab, new Vector3(posX, posB.y, 0), Quaternion.identity) as GameObject;
        }
        else
        {
            // Neighbours passed by IsAvaliableCard share a row or column, so they take one of the
            // branches above.
            connectLine = null;
        }

        return connectLine;
    }
}
