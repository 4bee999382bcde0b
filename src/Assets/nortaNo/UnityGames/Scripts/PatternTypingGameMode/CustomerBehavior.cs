using System;
using System.Collections.Generic;
using Mercury.Event;
using UnityEngine;

// A customer at the stall: after its delay it orders, then waits its patience (duration, in game time);
// served, it pays and orders again until its orders are done; out of patience, it leaves.
public class CustomerBehavior : MonoBehaviour
{
    public static List<CustomerBehavior> customerList = new List<CustomerBehavior>();

    public OrderTemplate orderTemplate;
    public float duration;
    public float delay;
    public int orderCount;
    public float bonus;
    public Collider2D collider;
    public GameObject[] looks;

    public event Action<CustomerBehavior> onServed;

    private IOrder m_order;
    private bool m_isOrdering;
    private float m_waited;
    private float m_elapsed;

    public IOrder Order { get { return m_order; } }

    public bool IsOrdering { get { return m_isOrdering; } }

    public float Progress { get { return duration > 0 ? Mathf.Clamp01(m_elapsed / duration) : 0; } }

    private void OnEnable()
    {
        customerList.Add(this);
    }

    private void OnDisable()
    {
        customerList.Remove(this);
    }

    public void Randomize()
    {
        int pick = looks.Length > 0 ? UnityEngine.Random.Range(0, looks.Length) : -1;
        for (int i = 0; i < looks.Length; i++)
        {
            looks[i].SetActive(i == pick);
        }
        m_order = null;
        m_isOrdering = false;
        m_waited = 0;
        m_elapsed = 0;
        onServed = null;
    }

    public void SetOrder(IOrder order)
    {
        m_order = order;
        m_isOrdering = true;
        m_elapsed = 0;
    }

    private void Update()
    {
        if (!m_isOrdering)
        {
            m_waited += Time.deltaTime;
            if (m_waited >= delay && orderCount > 0)
            {
                SetOrder(orderTemplate.GetRandom());
            }
            return;
        }

        m_elapsed += Time.deltaTime;
        if (m_elapsed >= duration)
        {
            Messenger.Instance.TriggerMessage(CustomerLeaveMessage.Obtain());
            GoAway();
        }
    }

    public void Serve()
    {
        CustomerPayMessage pay = CustomerPayMessage.Obtain();
        pay.amount = Mathf.RoundToInt(m_order.TotalPrice * ComboManager.Instance.CurrentMultiplier * (1 + bonus));
        ComboManager.Instance.Add();

        orderCount--;
        m_order = null;
        m_isOrdering = false;
        m_waited = 0;

        Messenger.Instance.TriggerMessage(pay);
        if (onServed != null)
        {
            onServed(this);
        }
        if (orderCount <= 0)
        {
            GoAway();
        }
    }

    public void GoAway()
    {
        m_order = null;
        m_isOrdering = false;
        Customer.Release(this);
    }
}

// Consecutive right orders raise the pay; a wrong order clears it.
public class ComboManager
{
    private static ComboManager s_instance;

    private int m_combo;

    public static ComboManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new ComboManager();
            }
            return s_instance;
        }
    }

    public float CurrentMultiplier { get { return 1f + 0.1f * m_combo; } }

    public void Add()
    {
        m_combo++;
    }

    public void Clear()
    {
        m_combo = 0;
    }
}

// Takes the stall's picture: a blank texture of its size.
public class Photographer
{
    private readonly int m_width;
    private readonly int m_height;

    public bool hasCaptured;

    public Photographer(int width, int height)
    {
        m_width = width;
        m_height = height;
    }

    public Texture2D Photo { get; private set; }

    public void Capture(Transform target, Vector2 offset, Action<Texture2D> onCaptured = null)
    {
        Photo = new Texture2D(m_width, m_height);
        hasCaptured = true;
        if (onCaptured != null)
        {
            onCaptured(Photo);
        }
    }
}
