/*
 * Two IComparer implementations for SimpleMusicData used by non-generic sorts. Both order by
 * m_favorite, one ascending and one descending, and break ties by ascending m_originSeq, so songs
 * with equal favorites keep their original order.
 */
using UnityEngine;
using System.Collections;

public class MusicSortByFavoriteASC : System.Collections.IComparer
{
    public MusicSortByFavoriteASC()
    {

    }

    int System.Collections.IComparer.Compare(System.Object a, System.Object b)
    {
        SimpleMusicData p = (SimpleMusicData)a;
        SimpleMusicData q = (SimpleMusicData)b;

        if (p.m_favorite == q.m_favorite)
        {
            return p.m_originSeq - q.m_originSeq;
        }
        else
        {
            return p.m_favorite - q.m_favorite;
        }
    }
}

public class MusicSortByFavoriteDESC : System.Collections.IComparer
{
    public MusicSortByFavoriteDESC()
    {

    }

    int System.Collections.IComparer.Compare(System.Object a, System.Object b)
    {
        SimpleMusicData p = (SimpleMusicData)a;
        SimpleMusicData q = (SimpleMusicData)b;

        if (p.m_favorite == q.m_favorite)
        {
            return p.m_originSeq - q.m_originSeq;
        }
        else
        {
            // The operands are swapped for descending order: favorites 3 and 1 give 1 - 3 = -2, so
            // the 3 sorts first.
            return q.m_favorite - p.m_favorite;
        }
    }
}
