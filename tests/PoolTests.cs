/*
 * Exercises ObjectPool on a bare inactive prefab. Spawn on an empty pool creates a copy at once
 * and places it. The pool then adds one copy per frame up to howMany. Recycle and RecycleAll
 * deactivate copies and put them back on the free list.
 */
using UnityEngine;
using Xunit;

public class PoolTests : SceneTest
{
	/// <summary>Records the pool that ManagedCreate names.</summary>
	class Probe : MonoBehaviour
	{
		public ObjectPool pool;

		void ManagedCreate(ObjectPool from) => pool = from;
	}

	[Fact]
	public void APoolGrowsWhenEmptyTopsUpOneAFrameAndTakesCopiesBack()
	{
		var prefab = new GameObject("Item");
		prefab.SetActive(false);
		prefab.AddComponent<Probe>();
		ObjectPool pool = new GameObject("Pool").AddComponent<ObjectPool>();
		pool.prefab = prefab;
		pool.howMany = 3;

		GameObject first = pool.Spawn(new Vector3(1, 2, 3));
		Assert.True(first.activeSelf);
		Assert.Same(pool, first.GetComponent<Probe>().pool);
		Assert.Equal(new Vector3(1, 2, 3), first.transform.position);
		// The copy handed out is tracked but not free, so the top-up starts from a count of one.
		Assert.Single(pool.objects);
		Assert.Empty(pool.free);
		Frames(1);
		Assert.Equal(2, pool.objects.Count);
		// Five more frames add only one copy, because growth stops at howMany, which is 3.
		Frames(5);
		Assert.Equal(3, pool.objects.Count);

		GameObject second = pool.Spawn();
		// The second Spawn reuses a free copy rather than creating one.
		Assert.Equal(3, pool.objects.Count);
		pool.Recycle(first);
		Assert.False(first.activeSelf);
		Assert.Same(first, pool.free.Last.Value);
		pool.RecycleAll();
		Assert.Empty(pool.used);
		Assert.False(second.activeSelf);
		Assert.Equal(3, pool.free.Count);
	}
}
