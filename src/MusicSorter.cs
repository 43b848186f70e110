/*
 * IComparer classes for ArrayList.Sort over SimpleMusicData: by title using string.CompareTo,
 * which is culture-sensitive; by difficulty with m_originSeq as the tie-break; or by m_originSeq
 * alone.
 */
using System.Collections;

public class MusicSortByTitleASC : IComparer {
	
	int IComparer.Compare(object a, object b)
	{
		SimpleMusicData objA = (SimpleMusicData)a;
		SimpleMusicData objB = (SimpleMusicData)b;
		
		return objA.m_musicName.CompareTo(objB.m_musicName); 
	}
}

public class MusicSortByTitleDESC : IComparer {
	
	int IComparer.Compare(object a, object b)
	{
		SimpleMusicData objA = (SimpleMusicData)a;
		SimpleMusicData objB = (SimpleMusicData)b;
		
		return objB.m_musicName.CompareTo(objA.m_musicName);
	}
}

public class MusicSortByLevelASC : IComparer {
	
	int IComparer.Compare(object a, object b)
	{
		SimpleMusicData objA = (SimpleMusicData)a;
		SimpleMusicData objB = (SimpleMusicData)b;

		// Equal difficulties fall back to ascending m_originSeq in both directions, so ties get a
		// fixed order even though ArrayList.Sort is not stable; for example, sequences 2 and 7
		// give -5, so 2 comes first.
		if(objA.m_difficulty == objB.m_difficulty) return objA.m_originSeq - objB.m_originSeq;
		return objA.m_difficulty - objB.m_difficulty;
	}
}

public class MusicSortByLevelDESC : IComparer {
	
	int IComparer.Compare(object a, object b)
	{
		SimpleMusicData objA = (SimpleMusicData)a;
		SimpleMusicData objB = (SimpleMusicData)b;

		if(objA.m_difficulty == objB.m_difficulty) return objA.m_originSeq - objB.m_originSeq;
		return objB.m_difficulty - objA.m_difficulty;
	}
}

public class MusicSortByUpdateASC : IComparer {
	
	int IComparer.Compare(object a, object b)
	{
		SimpleMusicData objA = (SimpleMusicData)a;
		SimpleMusicData objB = (SimpleMusicData)b;

		return objA.m_originSeq - objB.m_originSeq;
	}
}

public class MusicSortByUpdateDESC : IComparer {
	
	int IComparer.Compare(object a, object b)
	{
		SimpleMusicData objA = (SimpleMusicData)a;
		SimpleMusicData objB = (SimpleMusicData)b;

		// Higher m_originSeq first, which puts the songs added to the list last at the top.
		return objB.m_originSeq - objA.m_originSeq;
	}
}
