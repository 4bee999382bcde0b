using DaikonForge.Tween;
using UnityEngine;

namespace ChainReaction.Util
{
    // Where the customers stand.
    public abstract class CustomerView : MonoBehaviour
    {
        public float min;
        public float max;
        public float xDelta;
        public float yBase;
        public float yDelta;
        public float jumpDelta;
        public float moveDuration;
        public int column;

        public abstract bool HasRoom { get; }

        public abstract void Place(CustomerBehavior customer);
    }

    // A row of column places from min along xDelta, each yDelta higher; a customer walks in from max and hops into place.
    public class CustomerViewStatic : CustomerView
    {
        private CustomerBehavior[] m_places;

        private CustomerBehavior[] Places
        {
            get
            {
                if (m_places == null)
                {
                    m_places = new CustomerBehavior[column];
                }
                return m_places;
            }
        }

        public override bool HasRoom
        {
            get { return FreePlace() >= 0; }
        }

        private int FreePlace()
        {
            for (int i = 0; i < Places.Length; i++)
            {
                if (Places[i] == null || !Places[i].gameObject.activeInHierarchy)
                {
                    return i;
                }
            }
            return -1;
        }

        public override void Place(CustomerBehavior customer)
        {
            // A pooled customer comes back to the place it left.
            int place = System.Array.IndexOf(Places, customer);
            if (place < 0)
            {
                place = FreePlace();
            }
            Places[place] = customer;

            Transform target = customer.transform;
            target.SetParent(transform, false);
            Vector3 end = new Vector3(Mathf.Min(min + place * xDelta, max), yBase + place * yDelta, 0);
            Vector3 start = new Vector3(max, end.y + jumpDelta, 0);
            target.localPosition = start;

            Tween<Vector3>.Obtain().SetStartValue(start).SetEndValue(end).SetDuration(moveDuration).SetAutoCleanup(true)
                .OnExecute(value => { target.localPosition = value; })
                .Play();
        }
    }
}
