namespace Agilent.TMFramework.Connectivity
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// This file contains the implementation of the IocSystem class. The class describes computer
    /// system related configuration controlled by the IO Configuration
    /// </summary>
    public class IocSystem : IocElement
    {
        /// <summary>
        /// These are temporary variables that may be reorganized in the future.
        /// </summary>
        string m_systemName = string.Empty;

        /// <summary>
        /// constructor
        /// </summary>
        public IocSystem()
            : base()
        {
            // Set these every time in case another system comes along
            SystemName = SystemInformation.ComputerName;
            // make the hash key upper case NetBios is case insensitive
            HashKey = SystemName.ToUpperInvariant();
        }

        #region Override Properties

        public override string FriendlyName
        {
            get
            {
                return SystemName;
            }
            set
            {
                SystemName = value;
            }
        }

        public override string DisplayName
        {
            get
            {
                // Formatted from the raw system name, so the display follows FriendlyName, which
                // is the same value.
                return FormatDisplayName(m_systemName, null);
            }
        }

        public override IocElementDisplayState DisplayState
        {
            get
            {
                return (IocElementDisplayState.Default);
            }
        }

        #endregion

        /// <summary>
        /// Get system name
        /// </summary>
        public string SystemName
        {
            get
            {
                return m_systemName;
            }
            set
            {
                m_systemName = value;
                m_explicitName = value;
                // The hash key is assigned as given, without upper-casing, so setting FriendlyName
                // or SystemName undoes the upper-casing done in the constructor. The model
                // upper-cases the key only when the element is stored.
                base.HashKey = value;
            }
        }

        public override IocElementType PrimaryElementType
        {
            get { return (IocElementType.System); }
        }

        #region Element Functions

        /// <summary>
        /// Equality mandates a type match
        /// </summary>
        public override bool IsIdentical(IocElement element)
        {
            bool baseIdentical = base.IsIdentical(element);
            bool other_checks = false;
            if (element is IocSystem)
            {
                IocSystem other = element as IocSystem;
                other_checks = (m_systemName == other.m_systemName);
            }
            // Both the base comparison and the system-name comparison must hold; an element that
            // is not an IocSystem never counts as identical.
            if (baseIdentical) return other_checks;
            return false;
        }

        /// <summary>
        /// 1) System names must be the same
        /// </summary>
        public override bool IsEquivalent(IocElement element)
        {
            // Only the system name counts; base-class state is not compared.
            if (!(element is IocSystem)) return false;
            if (SystemName != (element as IocSystem).SystemName)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Makes a copy of the an IocSystem, including all the properties
        /// </summary>
        /// <returns></returns>
        public override IocElement MakeCopy()
        {
            // The constructor first sets the name from the local computer name; CopyData then
            // overwrites it with this element's name.
            IocSystem Result = new IocSystem();
            CopyData(Result);
            return Result;
        }

        public override void MergeElement(IocElement element)
        {
            base.MergeElement(element);
            if (element is IocSystem)
            {
                IocSystem From = element as IocSystem;
                // A name that is already set takes priority; the merged element's name fills in
                // only an empty name. The hash key is not updated here.
                if (m_systemName == string.Empty)
                {
                    m_systemName = From.m_systemName;
                }
            }
        }

        #endregion

        #region IocElement Functions

        /// <summary>
        /// Create the PropertiesView for this element.
        /// </summary>
        /// <returns></returns>
        public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
        {
            IocSystemPropertiesView result = new IocSystemPropertiesView(this, model, services);
            result.Hide();
            return result;
        }

        /// <summary>
        /// Create the PropertiesDialog for this element.
        /// </summary>
        /// <returns></returns>
        public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
        {
            IocSystemPropertiesDialog result = new IocSystemPropertiesDialog(this, model, services);
            result.Hide();
            result.UpdatePropertiesDialog();
            return result;
        }

        /// <summary>
        /// Get the icon for this IocElement
        /// </summary>
        /// <returns></returns>
        public override Icon GetIcon(IocElementDisplayState State)
        {
            Icon result = null;
            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    {
                        break;
                    }
                case IocElementDisplayState.ParentDisabled:
                    {
                        break;
                    }
                case IocElementDisplayState.Failed:
                    {
                        break;
                    }
                case IocElementDisplayState.Warning:
                    {
                        break;
                    }
                case IocElementDisplayState.Verified:
                    {
                        break;
                    }
                case IocElementDisplayState.New:
                    {
                        break;
                    }
                case IocElementDisplayState.Unknown:
                    {
                        break;
                    }
            }
            // Every display state falls through to the same default system icon.
            result = (Icon)ResMgr.GetObject("Icon_System_Default");
            return result;
        }

        #endregion

        #region Test/Debug

        public override string DumpString()
        {
            string rS = base.DumpString();
            rS += "\nIocSystem:\n   No additional state\n";
            return rS;
        }

        #endregion

        #region Copy

        /// <summary>
        /// Copies the native data members of an IocSystem
        /// </summary>
        protected void CopyData(IocSystem element)
        {
            base.CopyData(element);
            // The field is copied directly, bypassing the property, so the copy's hash key comes
            // from whatever base.CopyData copies.
            element.m_systemName = m_systemName;
        }

        #endregion
    }
}
