/*
 * Keeps friend profiles by user id up to a fixed count and evicts the entry added earliest once
 * that count is exceeded. Each Add stamps the entry with a rising index, and CheckCacheCount drops
 * the lowest one. Callers check Has before Add or GetSvFriendProfileData, since Add throws on a
 * duplicate id and the lookup throws on a missing one.
 */
using UnityEngine;
using System.Collections.Generic;
using LinqWrapper;

public class ChatUserCasheHolder {

	private Dictionary<int, CacheData> m_cache_dict;

	private int m_cashe_max;

	private int m_current_index;

	public ChatUserCasheHolder(int cashe_max) {
		m_cashe_max = cashe_max;
		m_current_index = 0;
		m_cache_dict = new Dictionary<int, CacheData>(m_cashe_max);
	}

	public void Add(int user_id, SvFriendProfileData friend_data) {
		m_cache_dict.Add(user_id, new CacheData(m_current_index, friend_data));
		++m_current_index;

		CheckCacheCount();
	}

	public bool Has(int user_id) {
		return m_cache_dict.ContainsKey(user_id);
	}

	public void ClearAll() {
		m_current_index = 0;
		m_cache_dict.Clear();
	}

	public SvFriendProfileData GetSvFriendProfileData(int user_id) {
		return m_cache_dict[user_id].friend_data;
	}

	private void CheckCacheCount() {
		if(m_cache_dict.Count > m_cashe_max) {
			// Example with a max of 2: adding users 1, 2 and 3 stamps indexes 0, 1 and 2; the
			// count 3 exceeds 2, so user 1 is removed.
			var oldest_user = m_cache_dict.OrderBy(n => n.Value.index).First();
			m_cache_dict.Remove(oldest_user.Key);
		}
	}

	private class CacheData {

		public int index { get; private set; }

		public SvFriendProfileData friend_data { get; private set; }

		public CacheData(int index, SvFriendProfileData friend_data) {
			this.index = index;
			this.friend_data = friend_data;
		}
	}
}
