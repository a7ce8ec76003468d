/*
 * Makes a single-use map pickup. When the hero touches it, the item goes through
 * GameDataScript.BagPropsAdd; on success the map cell is cleared in BattleMap.mapData and this
 * object is deactivated. On failure a fixed tip is shown and the item stays.
 */
using UnityEngine;

public class GoodItem : MonoBehaviour {

    Props props;
    public UISprite sprite;

    public void SetData(Props props)
    {
        this.props = props;
        sprite = gameObject.GetComponent<UISprite>();
        sprite.spriteName = props.Icon.ToString();
    }

    void OnTriggerEnter(Collider collider)
    {
        
        if (collider.gameObject.name == "Hero")
        {
            int count = 1;
            int got = props.ID;

            // Type 12 bundles are expanded here: Para1 gives the id to credit, and a roll from
            // Para2 up to Para3 (exclusive) gives the count passed to BagPropsAdd.
            if(props.Type == 12)
            {
                Props mProps = ConfigData.props[props.ID];
                got = (int)mProps.Para1;
                count = Random.Range((int)mProps.Para2, (int)mProps.Para3);
                
            }

            if (GameDataScript.BagPropsAdd(got, count))
            {
               // Endless runs keep their own totals for ids 201 and 200; outside endless mode both
               // totals are zeroed.
               if(BattleMap.instance.gameType == GameType.EndlessMode)
                {
                    if(got == 201)
                    {
                        HeroScript.instance.endLessDiamond += count;
                    }
                    else if(got == 200)
                    {
                        HeroScript.instance.endLessGold += count;
                    }
                }
                else
                {
                    HeroScript.instance.endLessDiamond = 0;
                    HeroScript.instance.endLessGold = 0;
                }

                AudioManager.instance.PlayPickUpVoise();
                string tipName = props.Name;
                if(props.Type == 11)
                {
                    tipName += " ($"+ props.Value.ToString() +")";
                }
                BattleMap.ShowTips(tipName);
                int n = BattleMap.PositionToCoordinateX(transform.parent.localPosition.x);
                int m = BattleMap.PositionToCoordinateY(transform.parent.localPosition.y);
                // Integer division drops the lower three digits of the cell value, keeping its
                // thousands part; for example, 3412 becomes 3000.
                BattleMap.instance.mapData[n, m] = BattleMap.instance.mapData[n, m]/1000 * 1000;//改为空气
				gameObject.SetActive(false);

            }else{

                BattleMap.ShowTips(gameObject.transform.parent.gameObject, "包裹空间不足");

            }
            
        }
    }
}
