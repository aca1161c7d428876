using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class DeveloperScriptsTests : GameTest
{
	[Fact]
	public void H3_MaterialFactory()
	{
		Shader bloom = new Shader { name = "Hidden/Post FX/Bloom" };
		Engine.RegisterResource(bloom.name, bloom);
		MaterialFactory factory = new MaterialFactory();

		Material material = factory.Get("Hidden/Post FX/Bloom");
		Assert.Equal("PostFX - Bloom", material.name);
		Assert.Same(bloom, material.shader);
		Assert.Equal(HideFlags.DontSave, material.hideFlags);
		Assert.Same(material, factory.Get("Hidden/Post FX/Bloom"));
		Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));

		factory.Dispose();
		Engine.RunFrame();
		Assert.True(material == null);
		Assert.NotSame(material, factory.Get("Hidden/Post FX/Bloom"));
	}
}
