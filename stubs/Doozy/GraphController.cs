// Stand-in for Doozy's Nody GraphController (GoToNodeByName shows the UIView of that name and hides the others of its category).
using UnityEngine;
using Doozy.Engine.UI;

namespace Doozy.Engine.Nody
{
    public class GraphController : MonoBehaviour
    {
        public bool Initialized { get; private set; }

        void Start()
        {
            Initialized = true;
        }

        public void GoToNodeByName(string nodeName)
        {
            var views = FindObjectsOfType<UIView>();
            UIView target = null;
            foreach (var v in views)
                if (v.ViewName == nodeName || (string.IsNullOrEmpty(v.ViewName) && v.name == nodeName)) target = v;
            if (target == null)
            {
                Debug.LogWarning("GraphController: no node " + nodeName);
                return;
            }
            foreach (var v in views)
                if (v != target && v.ViewCategory == target.ViewCategory) v.Hide();
            target.Show();
        }
    }
}

// src only imports these namespaces.
namespace Doozy.Engine.Nody.Models
{
}

namespace Doozy.Engine.Progress
{
}
