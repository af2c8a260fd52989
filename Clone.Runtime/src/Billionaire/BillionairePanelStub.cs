/*
 * Base for placeholder panels: on Start, each subclass logs one event naming its script file,
 * target panel path and lane instead of loading anything.
 */
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    public abstract class BillionairePanelStub : MonoBehaviour
    {
        protected abstract string LuaFile { get; }
        protected abstract string Panel { get; }
        protected abstract string Lane { get; }

        private void Start()
        {
            BillionaireEvents.Add("stub " + LuaFile + ": would load " + Panel + " (" + Lane + ")");
        }
    }
}
