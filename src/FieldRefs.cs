/*
 * Holds a field's hole, end tile, collectibles, tile bounds and diamond count, which the SetRefs
 * editor button fills in. Bounds packs the minimum x, maximum x, minimum z and maximum z of the
 * tiles' local positions. Size and Origin derive the field's width, depth and centre from these
 * values, and the camera uses them for top view.
 */
using LorvaTor;
using UnityEngine;
using Sirenix.OdinInspector;

public class FieldRefs : LifeCycleAttacher
{
    [NotNull]
    [ReadOnly]
    public Transform EndTile;
    [NotNull]
    [ReadOnly]
    public Transform Hole;
    [ReadOnly]
    [NotNull]
    public Collectible[] Collectibles;

    [ReadOnly]
    public Vector4 Bounds;

    [ReadOnly]
    public int DiamondsAmount;

    Vector2 m_DummyVector2 = new Vector2(0, 0);

    [ReadOnly]
    [ShowInInspector]
    public Vector2 Size
    {
        get 
        {
            // Size and Origin share one scratch vector but return it by value. For example, Bounds
            // (-2, 4, 0, 10) gives Size (6, 10) and Origin (1, 5).
            m_DummyVector2.Set(Mathf.Abs(Bounds.x - Bounds.y), Mathf.Abs(Bounds.z - Bounds.w));
            return m_DummyVector2;
        }
    }
    [ShowInInspector]
    [ReadOnly]
    public Vector2 Origin
    {
        get
        {
            m_DummyVector2.Set((Bounds.x + Bounds.y) * .5f, (Bounds.z + Bounds.w) * .5f);
            return m_DummyVector2;
        }
    }

    int m_DummyInt;

    #region Button Action

    [Button]
    public void SetRefs()
    {
        Tile[] l_Tiles = GetComponentsInChildren<Tile>();

        for(int i = 0; i < l_Tiles.Length; i++)
        {
            // A tile with an active Hole object supplies both references, and a tile with an
            // active Hole child under Tops serves as both itself; when several tiles match, the
            // last one wins.
            if(l_Tiles[i].Hole.gameObject.activeSelf)
            {
                Hole = l_Tiles[i].Hole.transform;
                EndTile = l_Tiles[i].transform;
            }
            else if(l_Tiles[i].Tops.Find("Hole").gameObject.activeSelf)
            {
                Hole = EndTile = l_Tiles[i].transform;
            }
        }

        Collectibles = GetComponentsInChildren<Collectible>();

        Bounds = Vector4.zero;
        m_DummyInt = 0;

        foreach (var tile in transform.GetComponentsInChildren<Tile>())
        {
            // The first tile seeds all four bounds with its own position, so a field of one tile
            // has zero size.
            if(m_DummyInt == 0)
            {
                Bounds.Set(tile.transform.localPosition.x, tile.transform.localPosition.x,
                            tile.transform.localPosition.z, tile.transform.localPosition.z);
            }
            else
            {
                Debug.Log(Bounds + "    " + tile.transform.localPosition);

                // After seeding, the minimum never exceeds the maximum, so a coordinate can move
                // at most one of them and else-if is enough.
                if (tile.transform.localPosition.x < Bounds.x)
                {
                    Bounds.Set(tile.transform.localPosition.x, Bounds.y, Bounds.z, Bounds.w);
                }
                else if (tile.transform.localPosition.x > Bounds.y)
                {
                    Bounds.Set(Bounds.x, tile.transform.localPosition.x, Bounds.z, Bounds.w);
                }

                if (tile.transform.localPosition.z < Bounds.z)
                {
                    Bounds.Set(Bounds.x, Bounds.y, tile.transform.localPosition.z, Bounds.w);
                }
                else if (tile.transform.localPosition.z > Bounds.w)
                {
                    Bounds.Set(Bounds.x, Bounds.y, Bounds.z, tile.transform.localPosition.z);
                }
            }


            m_DummyInt++;
        }

        // Counts diamonds separately from the full collectible list.
        DiamondsAmount = GetComponentsInChildren<Collectible_Diamond>().Length;
    }

    #endregion

}
