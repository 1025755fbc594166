/*
 * Keeps each window's grid layouts in memory and writes them to one XML file. SaveLayoutsOnClose
 * turns each GridControl layout into a string under the window key. SaveAllLayoutsToFile merges
 * every cached window into the file and replaces each one's element. RestoreGrids reads a window's
 * element back and applies each grid's stored layout. The file path is resolved on first use.
 * FileLock guards only the file write; RestoreGrids reads without it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using DevExpress.Xpf.Grid;
using static SyreVex.NorenControlsStore;

namespace SyreVex
{
    public partial class PopupLayoutStore
    {
        /// <summary>
        /// Empty until GetFilePath resolves a path, then cached for later calls.
        /// </summary>
        private static string sFileName=string.Empty;
        private static readonly object FileLock = new();
        /// <summary>
        /// Each window's entry is replaced whole, so grids missing from a later save drop out of
        /// its entry.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Dictionary<string, string>> sLayouts = new();
        
        public static void SaveLayoutsOnClose(string windowKey, Dictionary<string,GridControl> grids)
        {
            // An empty set leaves any earlier cached layouts for this window in place.
            if (grids.Count == 0) return;

            var temp = new Dictionary<string, string>();
            foreach (var kvp in grids)
            {
                using var stream = new MemoryStream();
                kvp.Value.SaveLayoutToStream(stream);
                // The stream is rewound before reading, and the layout is read as UTF-8 text.
                stream.Position = 0;
                using var reader = new StreamReader(stream, Encoding.UTF8);
                temp[kvp.Key] = reader.ReadToEnd();
            }
            
            sLayouts[windowKey] = temp;
        }

        public static void SaveAllLayoutsToFile()
        {
            // When no path resolves, sFileName stays empty, and the save below fails and is
            // reported through the catch.
            GetFilePath();
            if (sLayouts.IsEmpty) return;
            
            lock (FileLock)
            {
                try
                {
                    // Loading the existing file keeps the elements of windows that are not cached
                    // in this session.
                    XElement root = File.Exists(sFileName)
                        ? XDocument.Load(sFileName).Root
                        : new XDocument(new XElement(key_Windows)).Root;

                    // Save each window's data
                    foreach (var (windowKey, gridLayouts) in sLayouts)
                    {
                        // Window and grid keys become XML element names, so they must be valid
                        // names or XElement throws.
                        var winElement = root.Element(windowKey) 
                                         ?? new XElement(windowKey);
                        winElement.RemoveNodes();

                        foreach (var (gridKey, layoutContent) in gridLayouts)
                        {
                            // CDATA keeps each layout's XML text as it is instead of nesting it as
                            // elements.
                            winElement.Add(new XElement(gridKey, new XCData(layoutContent)));
                        }

                        if (root.Element(windowKey) == null)
                            root.Add(winElement);
                    }

                    // Save to file
                    root.Document.Save(sFileName);
                }
                catch (Exception ex)
                {
                    UFT_Actions.NPlugShow_DebugMessage(ex);
                }
            }
        }
        
        public static void RestoreGrids(string windowKey, Dictionary<string,GridControl> grids)
        {
            GetFilePath();
            if (grids.Count == 0 || !File.Exists(sFileName)) return;

            try
            {
                var root = XDocument.Load(sFileName).Root;
                var winElement = root?.Element(windowKey);
                if (winElement == null) return;
                
                foreach (var (key, value) in grids)
                {
                    // A grid with no stored element gets null, and RestoreGrid then leaves it
                    // unchanged.
                    RestoreGrid(value,winElement.Element(key));
                }
            }
            catch (Exception ex) { UFT_Actions.NPlugShow_DebugMessage(ex); }
        }
        
        private static void RestoreGrid(GridControl grid, XElement gridElement)
        {
            if (gridElement == null || string.IsNullOrEmpty(gridElement.Value)) 
                return;
            
            using var stream = new MemoryStream(Encoding.UTF8.GetBytes(gridElement.Value));
            grid.RestoreLayoutFromStream(stream);
        }

        /// <summary>
        /// Returns empty without caching when the app-data path is unavailable, so the next call
        /// tries again.
        /// </summary>
        public static string GetFilePath()
        {
            if (string.IsNullOrEmpty(sFileName))
            {
                string path = UFT_Actions.GetApplicationAppDataPath();
                if (string.IsNullOrEmpty(path))
                    return string.Empty;
                
                return sFileName = Path.Combine(path, key_LayoutFile);
            }
            return sFileName;
        }
    }
}
