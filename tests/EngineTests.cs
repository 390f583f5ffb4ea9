// The engine stand-in's rules that every job rests on.
using UnityEngine;
using Xunit;

public class EngineTests
{
    [Fact]
    public void DestroyedObjectEqualsNull()
    {
        using var s = new Session();
        var go = new GameObject("a");
        Object.Destroy(go);
        Assert.True(go != null);
        s.Do("wait 0.1");
        Assert.True(go == null);
    }
}
