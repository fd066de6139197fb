/*
 * Parses one stage TextAsset into path lengths and a grid of cell tokens. Text before the first
 * '-' holds whitespace-separated key=value pairs (a, b, c and type); text after it holds grid
 * rows, one per line, split on whitespace into stagePosition, whose size follows the board type.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class G12StageManager
{
    private static Dictionary<string, int> patterns;

    public enum CARDBOARD_TYPE
    {
        TYPENONE = -1,
        TYPE2X3,
        TYPE3X3,
        TYPE3X4,
        TYPE4X4
    };

    // the number of blocks type of a first and second.
    public int blockA;
    public int blockB;
    public int blockC;

    // play board type that composed of cards.
    public CARDBOARD_TYPE type;
    public string[,] stagePosition;

    public G12StageManager()
    {
        blockA = 0;
        blockB = 0;
        blockC = 0;
        type = CARDBOARD_TYPE.TYPENONE;
        stagePosition = null;
    }

    // read stage data from file. ( for mapping position by placing card at specific position.)
    public void loadLevelData(TextAsset levelDataText)
    {
        // Example: "a=4 b=3 type=0\n-\na x .\n. . b" gives blockA 4, blockB 3, a 2 by 3 board, row
        // 0 'a', 'x', '.' and row 1 '.', '.', 'b'.
        string levelData = levelDataText.text;

        // Text without a '-' leaves dashSplit with one entry and dashSplit[1] throws; text after a
        // second '-' is never read.
        string[] dashSplit = levelData.Split('-');

        // Split() with no arguments splits on any whitespace, so empty tokens from doubled spaces
        // or line breaks fall to the default case.
        string[] spaceSplit = dashSplit[0].Split();

        foreach(string strVal in spaceSplit)
        {
            string[] equalSplit = strVal.Split('=');
            
            switch(equalSplit[0])
            {
                case "a":
                    blockA = int.Parse(equalSplit[1]);
                    break;
                case "b":
                    blockB = int.Parse(equalSplit[1]);
                    break;
                case "c":
                    blockC = int.Parse(equalSplit[1]);
                    break;
                case "type":
                    type = (CARDBOARD_TYPE)int.Parse(equalSplit[1]);
                    break;
                default:
                    break;
            }
        }

        // Entry 0 is whatever follows the '-' on its own line, so grid rows start at entry 1 and
        // fill row i-1; the header must already be parsed because the grid size comes from type.
        string[] lineSplit = dashSplit[1].Split('\n');
        CardMaxLen cardMaxLen = GetCardMatrixMaxLen();
        stagePosition = new string[cardMaxLen.x, cardMaxLen.y];

        for (int i=1; i<lineSplit.Length; i++)
        {
            string[] cardPosition = lineSplit[i].Split();

            for(int j=0; j<cardPosition.Length; j++)
            {
                // Empty tokens are skipped but still counted in j, so two spaces in a row shift
                // later cells one column right; rows and columns past the board size are dropped,
                // and unset cells stay null.
                if(cardPosition[j] != string.Empty && i <= cardMaxLen.x && j < cardMaxLen.y)
                {
                    stagePosition[i - 1, j] = cardPosition[j];
                }
            }
        }
    }
    public struct CardMaxLen
    {
        public int x;
        public int y;
    }

    public CardMaxLen GetCardMatrixMaxLen()
    {
        return CardMatrixMaxLen(this.type);
    }

    /// <summary>
    /// x is the row count and y the column count; unknown types give 0 by 0.
    /// </summary>
    private CardMaxLen CardMatrixMaxLen(CARDBOARD_TYPE type)
    {
        CardMaxLen cardMaxLen;

        switch (type)
        {
            case CARDBOARD_TYPE.TYPE2X3:
                cardMaxLen.x = 2;
                cardMaxLen.y = 3;
                break;
            case CARDBOARD_TYPE.TYPE3X3:
                cardMaxLen.x = 3;
                cardMaxLen.y = 3;
                break;
            case CARDBOARD_TYPE.TYPE3X4:
                cardMaxLen.x = 3;
                cardMaxLen.y = 4;
                break;
            case CARDBOARD_TYPE.TYPE4X4:
                cardMaxLen.x = 4;
                cardMaxLen.y = 4;
                break;
            default:
                cardMaxLen.x = 0;
                cardMaxLen.y = 0;
                break;
        }

        return cardMaxLen;
    }
}
