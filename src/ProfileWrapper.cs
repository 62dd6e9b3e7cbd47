/*
 * Plain data holder for a user's name, avatar URL and an ownership flag.
 */
using UnityEngine;

public class ProfileWrapper
{
	public ProfileWrapper ()
	{
	}

    public string UserName { get; set; }
    public string AvatarUrl { get; set; }
    public bool OwnsHDGame { get; set; }
}
