/*
 * Spawns customers on game updates. Each update adds dt to two timers, and a customer is placed
 * when the spawn interval has passed, or when the queue has been empty for m_maxEmptyTime, as long
 * as the spawn still has count and time left and the view has room. SetData must run before Start,
 * because Update and the properties read m_spawn. Each spawn picks a random id from the spawn's
 * list, reports celebrities through the messenger and raises onQueue.
 */
using ChainReaction.Util;
using Mercury;
using Mercury.Helper;
using Mercury.StatSystem;
using Mercury.Event;
using UnityEngine;

public class UniRxTestEvent : CustomEventQueue.EventParam
{
	public UniRxTestEvent ()
	{
	}
}

// Brings a stage's customers over game time, as its spawn data says, into the customer view.
public class CustomerManager
{
	private readonly CustomerView m_view;
	private readonly OrderTemplate m_orderTemplate;
	private readonly float m_maxEmptyTime;

	private Spawn m_spawn;
	private float m_elapsed;
	private float m_sinceSpawn;
	private int m_spawned;

	public event System.Action<CustomerBehavior> onQueue;

	public CustomerManager(CustomerView view, OrderTemplate orderTemplate, float maxEmptyTime)
	{
		m_view = view;
		m_orderTemplate = orderTemplate;
		m_maxEmptyTime = maxEmptyTime;
	}

	public void SetData(Spawn spawn, int poolSize)
	{
		m_spawn = spawn;
		// Each customer id gets a pool of poolSize instances before any spawning happens.
		foreach (string customerId in spawn.Customers)
		{
			Customer.Get(customerId).CreatePool(poolSize);
		}
	}

	public void Reset()
	{
		m_elapsed = 0;
		m_sinceSpawn = 0;
		m_spawned = 0;
	}

	public void Start()
	{
		// Removing the handler first keeps Update subscribed only once, even if Start is called
		// repeatedly.
		MercuryGame.Instance.onGameUpdate -= Update;
		MercuryGame.Instance.onGameUpdate += Update;
	}

	public void Stop()
	{
		MercuryGame.Instance.onGameUpdate -= Update;
	}

	public float Progress
	{
		// For example, 30 of 120 seconds elapsed gives 0.25, capped at 1 once the elapsed time
		// passes Duration.
		get { return Mathf.Clamp01(m_elapsed / m_spawn.Duration); }
	}

	public float RemainingTime
	{
		get { return Mathf.Max(0, m_spawn.Duration - m_elapsed); }
	}

	public int CustomerOnQueue
	{
		get { return CustomerBehavior.customerList.Count; }
	}

	public bool HasMoreCustomer
	{
		get { return m_spawned < m_spawn.Count && m_elapsed < m_spawn.Duration; }
	}

	private void Update(float dt)
	{
		m_elapsed += dt;
		m_sinceSpawn += dt;

		// With Interval 5 and m_maxEmptyTime 2, an empty queue gets a customer after 2 seconds;
		// otherwise one arrives every 5 seconds.
		bool isDue = m_sinceSpawn >= m_spawn.Interval || (CustomerOnQueue == 0 && m_sinceSpawn >= m_maxEmptyTime);
		// m_sinceSpawn keeps growing while the view is full, so a due customer comes as soon as
		// room opens.
		if (isDue && HasMoreCustomer && m_view.HasRoom)
		{
			SpawnCustomer();
		}
	}

	private void SpawnCustomer()
	{
		// The integer Random.Range excludes its upper bound, so every index of Customers can be
		// picked.
		Customer customer = Customer.Get(m_spawn.Customers[Random.Range(0, m_spawn.Customers.Length)]);
		CustomerBehavior cb = customer.Obtain();
		cb.orderTemplate = m_orderTemplate;
		m_view.Place(cb);
		m_spawned++;
		m_sinceSpawn = 0;

		Celebrity celebrity = Celebrity.Get(customer.Id);
		if (celebrity != null)
		{
			CelebrityDetectedMessage msg = CelebrityDetectedMessage.Obtain();
			msg.detectedCeleb = celebrity;
			Messenger.Instance.TriggerMessage(msg);
		}

		// onQueue fires after the customer is placed and after any celebrity message is sent.
		if (onQueue != null)
		{
			onQueue(cb);
		}
	}
}
