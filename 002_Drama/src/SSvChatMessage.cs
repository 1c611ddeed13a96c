/*
 * Holds one chat message with its sender, category, world and timestamp.
 */
using System;

public class SSvChatMessage
{
	public long			uid;
	public string		cat;
	public int			world_id;
	public int			user_id;
	public string		user;
	public string		msg;
	public DateTime 	time_stamp;
};
