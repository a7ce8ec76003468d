/*
 * One map tile's dig logic: it keeps the tile's Soil and sprite, counts digs left, and writes the
 * tile's state into BattleMap.mapData, whose cells pack a high part (value / 1000) and a low part
 * (value % 1000). SetSprite must run first to load dig points. ReduceSoil then spends them one dig
 * per call, and ResetSoil sets the high part to 100 at once. Both pass the tile and any neighbour
 * already at 100 to BattleMap.UpdateConner, and ReduceLinkedSoilByCondition spreads ResetSoil
 * across connected matching tiles.
 */
using UnityEngine;
using System.Collections;

public class MapItemBox : MonoBehaviour 
{
	public Soil soil;
    public UISprite uiSprite;

    public int ID;
    public int x;
    public int y;

    /// <summary>
    /// Digs left; zero or below makes ReduceSoil do nothing. dugSoilHpMax is only refreshed for
    /// ordinary soils, so special IDs keep the last value.
    /// </summary>
    private int dugSoilHp = 7;
    private int dugSoilHpMax = 7;

    public void SetSprite(Soil soil)
    {
        this.soil = soil;
        // IDs -1 and 100 get -1 and IDs 101 and 102 get 0, so none of them can be dug; any other
        // soil starts at its full Hp.
        if (soil.ID == -1)
        {
            uiSprite.spriteName = string.Empty;
            dugSoilHp = -1;
        }
        else
        {
            if (soil.ID == 100)
            {
                dugSoilHp = -1;
            }
            else if (soil.ID == 101 || soil.ID == 102)
            {
                dugSoilHp = 0;
            }
            else
            {
                dugSoilHp = soil.Hp;
                dugSoilHpMax = soil.Hp;
            }
            uiSprite.spriteName = soil.Icon1.ToString();
        }
    }

    /// <summary>
    /// Every 0.2 s, resets each of the four neighbours whose high part is not 100 and whose low
    /// part equals conditionId, then continues from that neighbour. A reset cell becomes exactly
    /// 100000, so it is never matched again and the spread stops where matching cells end. The
    /// coroutines run on this component, so they stop if it is disabled.
    /// </summary>
    public IEnumerator ReduceLinkedSoilByCondition(int x_array, int y_array, int conditionId)
    {
        yield return new WaitForSeconds(0.2f);
        if (x_array - 1 >= 0 && BattleMap.instance.mapData[x_array - 1, y_array] / 1000 != 100 && BattleMap.instance.mapData[x_array - 1, y_array] % 1000 == conditionId)
        {
            BattleMap.instance.mapItemArray[x_array-1,y_array].ResetSoil(x_array - 1, y_array, true);
            StartCoroutine(ReduceLinkedSoilByCondition(x_array - 1, y_array, conditionId));
        }
        if (y_array + 1 < BattleMap.map_height && BattleMap.instance.mapData[x_array, y_array + 1] / 1000 != 100 && BattleMap.instance.mapData[x_array, y_array + 1] % 1000 == conditionId)
        {
            BattleMap.instance.mapItemArray[x_array,y_array+1].ResetSoil(x_array, y_array + 1, true);
            StartCoroutine(ReduceLinkedSoilByCondition(x_array, y_array + 1, conditionId));
        }
        if (x_array + 1 < BattleMap.map_width && BattleMap.instance.mapData[x_array + 1, y_array] / 1000 != 100 && BattleMap.instance.mapData[x_array + 1, y_array] % 1000 == conditionId)
        {
            BattleMap.instance.mapItemArray[x_array+1,y_array].ResetSoil(x_array + 1, y_array, true);
            StartCoroutine(ReduceLinkedSoilByCondition(x_array + 1, y_array, conditionId));
        }
        if (y_array - 1 >= 0 && BattleMap.instance.mapData[x_array, y_array - 1] / 1000 != 100 && BattleMap.instance.mapData[x_array, y_array - 1] % 1000 == conditionId)
        {
            BattleMap.instance.mapItemArray[x_array,y_array-1].ResetSoil(x_array, y_array - 1, true);
            StartCoroutine(ReduceLinkedSoilByCondition(x_array, y_array - 1, conditionId));
        }
    }
    public void ReduceSoil(int x_array, int y_array,out bool isOver)
    {
        isOver = false;
        // Returns with isOver false when no digs are left; otherwise each call also applies
        // soil.Slow to the hero's dig time and costs one oxygen.
        if (dugSoilHp <= 0)
        {
            return;
        }
        HeroScript.instance.SetGrubTimeLimit(soil.Slow);
        HeroScript.instance.oxygen--;
        dugSoilHp -= ConfigData.dugUpgrade[GameDataScript.DugLv].hurt;
        // The cast keeps the fraction. With max 7 and hurt 2: 5/7 ≈ 0.71 shows Icon3, 3/7 ≈ 0.43
        // Icon5, 1/7 ≈ 0.14 Icon7, and -1 ends the tile; above 0.95 the sprite is unchanged.
        float persent = (float)dugSoilHp / dugSoilHpMax;
        if (persent <= 0)
        {
            uiSprite.spriteName = "1001";
            // Keeps the low part: 37005 becomes 100005.
            BattleMap.instance.mapData[x_array, y_array] = (100) * 1000 + (BattleMap.instance.mapData[x_array, y_array] % 1000);
            isOver = true;
        }
        else if (persent <= 0.15)
        {
            uiSprite.spriteName = soil.Icon7.ToString();
        }
        else if (persent <= 0.3)
        {
            uiSprite.spriteName = soil.Icon6.ToString();
        }
        else if (persent <= 0.45)
        {
            uiSprite.spriteName = soil.Icon5.ToString();
        }
        else if (persent <= 0.6)
        {
            uiSprite.spriteName = soil.Icon4.ToString();
        }
        else if (persent <= 0.75)
        {
            uiSprite.spriteName = soil.Icon3.ToString();
        }
        else if (persent <= 0.85)
        {
            uiSprite.spriteName = soil.Icon2.ToString();
        }
        else if (persent <= 0.95)
        {
            uiSprite.spriteName = soil.Icon1.ToString();
        }
        // Neighbours already at high part 100 are refreshed along with this tile.
        if (dugSoilHp <= 0)
        {
            if(x_array - 1 >= 0 && BattleMap.instance.mapData[x_array - 1, y_array] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array - 1, y_array);
            }
            if (y_array + 1 < BattleMap.map_height && BattleMap.instance.mapData[x_array, y_array + 1] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array, y_array + 1);
            }
            if (x_array + 1 < BattleMap.map_width && BattleMap.instance.mapData[x_array + 1, y_array] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array + 1, y_array);
            }
            if (y_array - 1 >= 0 && BattleMap.instance.mapData[x_array, y_array - 1] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array, y_array - 1);
            }

            BattleMap.instance.UpdateConner(x_array,y_array);
        }
    }

    public void ResetSoil(int x_array,int y_array)
    {
        this.ResetSoil(x_array, y_array, false);
    }

    /// <summary>
    /// face true clears the whole cell to 100000, hides the GoodItem found under
    /// mapItemArray[x_array, y_array] (one must exist) and sets dugSoilHp to 0; face false keeps
    /// the low part and leaves dugSoilHp alone.
    /// </summary>
    public void ResetSoil(int x_array, int y_array,bool face)
    {
        if (face)
        {
            uiSprite.spriteName = "1001";
            BattleMap.instance.mapData[x_array, y_array] = (100) * 1000;
            BattleMap.instance.mapItemArray[x_array,y_array].transform.GetComponentInChildren<GoodItem>().gameObject.SetActive(false);
            dugSoilHp = 0;
        }
        else 
        {
            uiSprite.spriteName = "1001";
            BattleMap.instance.mapData[x_array, y_array] = (100) * 1000 + (BattleMap.instance.mapData[x_array, y_array] % 1000); 
        }

        // So with face false the neighbour refresh runs only when dugSoilHp was already 0, as for
        // soil IDs 101 and 102.
        if (dugSoilHp == 0)
        {
            if (x_array - 1 >= 0 && BattleMap.instance.mapData[x_array - 1, y_array] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array - 1, y_array);
            }
            if (y_array + 1 < BattleMap.map_height && BattleMap.instance.mapData[x_array, y_array + 1] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array, y_array + 1);
            }
            if (x_array + 1 < BattleMap.map_width && BattleMap.instance.mapData[x_array + 1, y_array] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array + 1, y_array);
            }
            if (y_array - 1 >= 0 && BattleMap.instance.mapData[x_array, y_array - 1] / 1000 == 100)
            {
                BattleMap.instance.UpdateConner(x_array, y_array - 1);
            }

            BattleMap.instance.UpdateConner(x_array, y_array);
        }
    }
}
