// The intro video scene: PlayIntroVideo on a RawImage with its AudioSource.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class IntroVideoScene
{
	public static void Build()
	{
		var g = Obj("IntroVideo");
		g.AddComponent<RawImage>();
		g.AddComponent<AudioSource>();
		g.AddComponent<PlayIntroVideo>().movie = new MovieTexture { name = "Intro" };
	}
}
