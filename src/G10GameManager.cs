/*
 * Runs a sorting game with one card at a time, spawned at the centre area. While the player drags
 * it, the nearest of three areas becomes its destination and its opacity fades with distance from
 * the centre. After release, Update eases the card toward that destination every frame. Once the
 * card comes within 10 units of the left or right area it is destroyed and judged: right accepts a
 * matching card and left accepts a mismatched one. Level sets how often mismatched cards appear.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class G10GameManager : GameManager
{
    public GameObject cardPrefab;
    public GameObject _centerArea;
    public GameObject _rightArea;
    public GameObject _leftArea;
    
    private Vector3 _destPosition;
    private GameObject _lastSelectedCard;
    private bool _lastCorrectAnswer;

    /// <summary>
    /// Mismatch chance out of nine: level 0 gives 1/9, level 1 gives 5/9 and level 2 gives 8/9.
    /// </summary>
    private int _incorrectRatio;
    
    private CARDSTATE _cardState;
    private enum CARDSTATE { NONE = -1, IDLE = 0, DRAG = 1, NEXT = 2};

    protected override void Start()
    {
        base.Start();
    }

		void SetNewCard()
		{
			
			GameObject card;
				
			// Example: with ratio 5, draws 0 to 4 give a mismatched card and draws 5 to 8 a
			// matching one.
			int incorrectRandomByNine = Random.Range(0, 9); //0~8
			
			bool anser;

			if(incorrectRandomByNine < _incorrectRatio)
			{
				//Incorrect
				anser = false;
			}
			else
			{
				//Correct
				anser = true;
			}
			
			card = Instantiate(cardPrefab, _centerArea.transform.position, Quaternion.identity) as GameObject;          
			// Parented to this manager's RectTransform so the card sits on the same canvas as the
			// areas.
			card.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
			
			card.GetComponent<G10Card>().SetAnswerType(anser);
			
			// First sibling renders first, so the new card is drawn behind the other children.
			card.transform.SetAsFirstSibling();
			
			_state = STATE.IDLE;
		}

		protected override void Update()
		{
			base.Update();
			
			// Easing runs only after a release, and only while the last released card still
			// exists. A destroyed Unity object tests false here, so easing stops once the card is
			// judged.
			if(_cardState == CARDSTATE.IDLE)
			{
				if (_lastSelectedCard)
				{   
					LerpToBttn(_destPosition);
					CheckDestroyCard();
				}
			}
		}
		
		protected override void OpenStage(int gameLevel)
		{
			SetCards(_gameLevel);
		}

		protected override void CloseState()
		{
        
		}

		protected override void GenerateQuestion()
		{
			SetNewCard();
		}

		private void SetCards(int gameLevel)
		{
			switch (gameLevel)
			{
				case 0:
					_incorrectRatio = 1;
					break;
				case 1:
					_incorrectRatio = 5;
					break;
				case 2:
					_incorrectRatio = 8;
					break;
			}
			
			SetNewCard();
		}

		public void SelectedCard(GameObject card)
        {
            _cardState = CARDSTATE.DRAG;
        }

        public void MoveSelectedCard(GameObject card)
        {
            _cardState = CARDSTATE.DRAG;
            
            float distance_center = Mathf.Abs(card.transform.position.x - _centerArea.transform.position.x);
            float distance_left  = Mathf.Abs(card.transform.position.x - _leftArea.transform.position.x);
            float distance_right  = Mathf.Abs(card.transform.position.x - _rightArea.transform.position.x);

            // The comparisons are strict, so on an exact tie no branch runs and the previous
            // destination is kept.
            if (distance_center < distance_left && distance_center < distance_right)
            {
                _destPosition = _centerArea.transform.position;
            }
            else if (distance_left < distance_center && distance_left < distance_right)
            {
                _destPosition = _leftArea.transform.position;
            }
            else if (distance_right < distance_center && distance_right < distance_left)
            {
                _destPosition = _rightArea.transform.position;
            }
            
            //투명도 설정
            card.GetComponent<Image>().color = new Color(1, 1, 1, GetCardOpacity(card.transform.position.x));
        }

        public void UnselectedCard(GameObject card)
        {
            _cardState = CARDSTATE.IDLE;
            _lastSelectedCard = card;
        }
        
        
        void LerpToBttn(Vector3 destPosition)
        {
            // Each frame moves a fixed share of the remaining gap, about 1/6 at 60 fps. The card
            // eases in without quite arriving, so the 10-unit window in CheckDestroyCard is what
            // finishes the move.
            float posX = Mathf.Lerp(_lastSelectedCard.transform.position.x, destPosition.x, Time.deltaTime * 10f);
            Vector3 newPos = new Vector3(posX,_lastSelectedCard.transform.position.y,0);
            _lastSelectedCard.transform.position = newPos;
            _lastSelectedCard.GetComponent<Image>().color = new Color(1, 1, 1, GetCardOpacity(posX));
        }

        float GetCardOpacity(float cardPosX)
        {
            // Right of centre, opacity falls linearly from 1 at the centre to 0 at the right area.
            // Example: right area 300 units out, card at +150 gives 0.5.
            float posX = cardPosX - _centerArea.transform.position.x;
            
            //오른쪽에 있으면
            if (posX > 0)
            {
                float maxX = _rightArea.transform.position.x - _centerArea.transform.position.x;
                return 1 - (posX / maxX);
            }
            else //왼쪽에 있으면
            {
                // Here maxX is negative, as is posX, so the ratio stays positive. Example: card at
                // -150 with maxX -300 gives 1 - 0.5 = 0.5.
                float maxX = _centerArea.transform.position.x - _rightArea.transform.position.x;
                return 1 - (posX / maxX);
            }
        }

        void CheckDestroyCard()
        {
            // Judging happens when an area lies within 10 units either side of the card's x. A
            // card eased back to the centre is never judged.
            var minthreshold = _lastSelectedCard.transform.position.x - 10;
            var maxthreshold = _lastSelectedCard.transform.position.x + 10;
             
            if(minthreshold < (_leftArea.transform.position.x) &&
                maxthreshold > (_leftArea.transform.position.x))
            {
                Debug.Log("DESTORY AT LEFT");
                Destroy(_lastSelectedCard);
                
                // Unity's Destroy takes effect at the end of the frame, so the card component can
                // still be read here.
                if (_lastSelectedCard.GetComponent<G10Card>()._isCorrectCard)
                {
                    IsCorrect(false);
                }
                else
                {
                    IsCorrect(true);
                }
            }
            
            if(minthreshold < (_rightArea.transform.position.x) &&
               maxthreshold > (_rightArea.transform.position.x))
            {
                Debug.Log("DESTORY AT RIGHT");
                Destroy(_lastSelectedCard);
                
                // Right side: a matching card scores correct and a mismatched one scores wrong,
                // the reverse of the left side.
                if (_lastSelectedCard.GetComponent<G10Card>()._isCorrectCard)
                {
                    IsCorrect(true);
                }
                else
                {
                    IsCorrect(false);
                }
            }
        }
        
        public void OnClickShape(int shapeNum)
        {
            
        }
    }
