// Stand-in for Unity's Behaviour (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        // Switching a script on or off calls OnEnable/OnDisable when its object is active.
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour behaviour)
                {
                    behaviour.UpdateState();
                }
            }
        }
    }
}
