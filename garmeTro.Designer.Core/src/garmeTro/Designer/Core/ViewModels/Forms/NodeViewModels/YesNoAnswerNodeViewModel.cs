using App2;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Designer.Core.Interfaces;
using garmeTro.Designer.Core.ViewModels.MindMap;
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace garmeTro.Designer.Core.ViewModels.Forms.NodeViewModels
{
    /// <summary>
    /// Form answer node view model for yes/no answers.
    /// </summary>
    public class YesNoAnswerNodeViewModel : AnswerNodeViewModel
    {
        #region fields
        /// <summary>
        /// some fields to hold keys of the views used for yes and no
        /// </summary>
        private object ViewStyleKeyYes = "TemplateAnswerTypeYesNoYes";
        /// <summary>
        /// Returned by ViewStyleKey when IsYes is false.
        /// </summary>
        private object ViewStyleKeyNo = "TemplateAnswerTypeYesNoNo";

        /// <summary>
        /// some fields to hold internal state
        /// </summary>
        private bool isYes = true;
        #endregion

        public YesNoAnswerNodeViewModel(garmeTro.Core.Entities.Sop.Nodes.LocalizedNode node, bool createChildViewModels) : base(node, createChildViewModels)
        {
            // Yes/no answers are fixed in place and cannot be removed by the user.
            CanDrag = false;
            IsDeletable = false;
        }

        /// <summary>
        /// Child view models are created by default.
        /// </summary>
        public YesNoAnswerNodeViewModel(garmeTro.Core.Entities.Sop.Nodes.LocalizedNode node) : this(node, true) { }

        /// <summary>
        /// Remove a property from the base list
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<PropertyDescription> GetPropertyDescriptions()
        {
            IEnumerable<PropertyDescription> baseList = base.GetPropertyDescriptions();

            // Yes/no answers hide the priority factor in the property grid; the other inherited
            // entries stay.
            return baseList.Where(p => p.PropertyName != "PriorityFactor");
        }

        #region public properties

        /// <summary>
        /// Select the vie depending on yes or no
        /// </summary>
        public override object ViewStyleKey
        {
            get
            {
                // New instances start with IsYes true, so they show the yes view until the state
                // is set or loaded.
                if (this.IsYes)
                    return ViewStyleKeyYes;
                else
                    return ViewStyleKeyNo;
            }
        }

        /// <summary>
        /// a flag to toggle between yes and no (activated or deactivated)
        /// </summary>
        public bool IsYes
        {
            get { return isYes; }
            // Setting the flag raises no change notification, so a bound view does not switch its
            // view key by itself.
            set { isYes = value; }
        }
        #endregion


        protected override void SetSerializedProperties(garmeTro.Designer.Core.Interfaces.IPropertyBag info, garmeTro.Core.Interfaces.ISerializer serializer)
        {
            base.SetSerializedProperties(info, serializer);
            // Base properties are restored first. The stored value must parse as a boolean ("True"
            // or "False", case-insensitive), otherwise Boolean.Parse throws.
            this.IsYes = Boolean.Parse(info["IsYes"].ToString());
        }

        /// <summary>
        /// some custom serialization
        /// </summary>
        /// <param name="serializer"></param>
        protected override Dictionary<String, Object> GetSerializedProperties(garmeTro.Core.Interfaces.ISerializer serializer)
        {
            Dictionary<String, Object> info = base.GetSerializedProperties(serializer);

            // Stored as a boolean; the load side reads it back through ToString and Boolean.Parse.
            // Add throws if the base already wrote this key.
            info.Add("IsYes", this.IsYes);

            return info;
        }
    }
}
