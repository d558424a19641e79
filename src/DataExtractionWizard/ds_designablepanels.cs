/*
 * Provides wizard page base controls whose boolean fields decide which navigation buttons, banner
 * and Finish a page exposes. DesignablePanel keeps five protected flags that the designer-visible
 * Navigate properties write and the hidden ShowNavigate and ShowBanner properties read back.
 * DesignablePanelWithNavigation replaces the Previous and Next flags with optional target panel
 * names, so each of those buttons shows only when its target is set, and adds overridable Try
 * hooks that return true by default. WizardPanelWithNavigation fills this state from one
 * constructor for pages built in code.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.DataExtractionWizard
{
    public class DesignablePanel : UserControl, IWizardPanel
    {
        /// <summary>
        /// Each flag is shared by a designer setter and a ShowNavigate or ShowBanner getter, so
        /// setting NavigatePrevious changes what ShowNavigatePrevious reports; cancel and banner
        /// have no setter in this class.
        /// </summary>
        protected bool previous = false;
        protected bool next = false;
        protected bool cancel = false;
        protected bool finish = false;
        protected bool banner = false;

        public DesignablePanel()
        {
        }

        [Browsable(false)]
        public virtual bool ShowNavigatePrevious
        {
            get { return previous;}
        }

        [Browsable(false)]
        public virtual bool ShowNavigateNext
        {
            get { return next; }
        }

        [Browsable(false)]
        public virtual bool ShowNavigateCancel
        {
            get { return cancel; }
        }

        [Browsable(false)]
        public virtual bool ShowNavigateFinish
        {
            get { return finish; }
        }

        [Browsable(false)]
        public virtual bool ShowBanner
        {
            get { return banner; }
        }

        [Browsable(true),Category("Wizard"),Description("Determines if the Previous button is activated when this panel is displayed")]
        public virtual bool NavigatePrevious
        {
            get { return previous; }
            set { previous = value; }
        }

        [Browsable(true),Category("Wizard"),Description("Determines if the Next button is activated when this panel is displayed")]
        public virtual bool NavigateNext
        {
            get { return next; }
            set { next = value; }

        }

        [Browsable(true), Category("Wizard"), Description("Determines if the Finish button is activated when this panel is displayed")]
        public virtual bool NavigateFinish
        {
            get { return finish; }
            set { finish  = value; }

        }
    }

    public class DesignablePanelWithNavigation : DesignablePanel, IWizardNavigation
    {
        protected string pageName = null;
        protected string nextPanel = null;
        protected string previousPanel = null;

        public WizardManager wizardManager = null;

        public DesignablePanelWithNavigation()
        {
        }

        /// <summary>
        /// The default accepts the move; a derived page can override this and the other Try methods
        /// to return false.
        /// </summary>
        public virtual bool TryNext()
        {
            return true;
        }

        public virtual bool TryPrevious()
        {
            return true;
        }

        public virtual bool TryCancel()
        {
            return true;
        }

        public virtual bool TryFinish()
        {
            return true;
        }

        #region IWizardNavigation Members

        [Browsable(false)]
        public virtual  bool SupportNamedNavigation
        {
            // True when either target name is non-null; for example, NextTargetName "Summary" with
            // no previous target gives true. Only null is checked, so an empty string still counts
            // as set.
            get { return (nextPanel != null || previousPanel != null);}
        }

        [Browsable(false)]
        public virtual string NavigateName
        {
            get{ return pageName; }
        }

        [Browsable(false)]
        public virtual string NavigatePreviousTarget
        {
            get{ return previousPanel; }
        }

        [Browsable(false)]
        public virtual string NavigateNextTarget
        {
            get { return nextPanel; }
        }

        [Browsable(false)]
        public override  bool ShowNavigatePrevious
        {
            // Depends only on previousPanel, so the inherited previous flag no longer affects this
            // page's Previous button; ShowNavigateNext below works the same way from nextPanel.
            get { return (previousPanel == null) ? false : true; }
        }

        [Browsable(false)]
        public override bool ShowNavigateNext
        {
            get { return (nextPanel == null) ? false : true; }
        }

        [Browsable(false)]
        public override bool NavigatePrevious
        {
            get{ return ShowNavigatePrevious; }
            // The setter does nothing and the property is hidden from the designer, so Previous
            // visibility can only come from PreviousTargetName; NavigateNext below behaves the
            // same way.
            set{}
        }

        [Browsable(false)]
        public override bool NavigateNext
        {
            get { return ShowNavigateNext; }
            set{}
        }


        #endregion

        #region Public properties

        [Browsable(true), Category("Wizard"), Description("Sets the name of this wizard panel for navigation purposes.  Each panel" + 
            "within a WizardController must have a unique name.")]
        public virtual string PanelName
        {
            get { return pageName; }
            set { pageName = value; }
        }

        [Browsable(true), Category("Wizard"), Description("Sets the name of the next panel in the series.  This property, if set, enables" +
             "the SupportNamedNavigation feature and the display of the Next button within" +
             "a WizardDialog")]
        public virtual string NextTargetName
        {
            get { return nextPanel; }
            set { nextPanel = value; }
        }

        [Browsable(true), Category("Wizard"), Description("Sets the name of the previous panel in the series.  This property, if set, enables" +
             "the SupportNamedNavigation feature and the display of the Previous button within" +
             "a WizardDialog")]
        public virtual string PreviousTargetName
        {
            get { return previousPanel; }
            set { previousPanel = value; }
        }

        #endregion
    }

    public class WizardPanelWithNavigation : DesignablePanelWithNavigation
    {
        protected string description = null;

        public WizardPanelWithNavigation()
        {
        }

        public WizardPanelWithNavigation(
            WizardManager wManager,
            string name, 
            string previous,
            string next,
            bool finish,
            bool banner
            )
        {
            // Inside this constructor the previous and next parameters are target panel names that
            // hide the inherited bool fields of the same names; finish and banner also hide their
            // fields, hence the this qualifier on those two.
            pageName = name;
            nextPanel = next;
            previousPanel = previous;
            // Pages built with this constructor always report ShowNavigateCancel as true, while
            // the parameterless constructor leaves it false.
            cancel = true;
            this.finish = finish;
            this.banner = banner;
            // Stored in the public field inherited from DesignablePanelWithNavigation; nothing
            // here checks it, so a null argument is kept as null.
            wizardManager = wManager;

        }


        private void InitializeComponent()
        {


        }
    }
}
