/*
 * A resource dictionary that loads its relative URI through RunTimeSource, but only outside design
 * mode, and hides Source behind a property that throws.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace SyvaDex
{
    public class RunTimeResourceDictionary : ResourceDictionary
    {
        private string runTimeSource;
             
        public string RunTimeSource
        {
            get { return runTimeSource; }
            set
            {
                runTimeSource = value;
                // The designer reports this metadata default as true, so design time skips
                // loading.
                bool bIsInDesignMode = (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;
                if (!bIsInDesignMode)
                    base.Source = new Uri(runTimeSource, UriKind.Relative);
            }
        }

        /// <summary>
        /// Hiding with new only intercepts access through this type; a ResourceDictionary reference
        /// still reaches the base Source.
        /// </summary>
        public new Uri Source
        {
            get
            {
                throw new Exception("Use RunTimeSource instead Source!");
            }
            set
            {
                throw new Exception("Use RunTimeSource instead Source!");
            }
        }
    }
}
