/*
 * Applies the license file to four Aspose components from a static constructor, so licensing runs
 * once per AppDomain before any derived class, such as DocProcessorBase, is first used. Each
 * component is tried in its own block, in the order Words, Slides, Cells, PDF. A failure is always
 * reported first. ExceptionReporting then decides, per component, whether to rethrow it, which
 * stops the remaining components, or to swallow it so the next one is still tried.
 */
using System;

namespace FPSBase
{
    public class AsposeLicensing
    {
        /// <summary>
        /// An exception escaping a static constructor surfaces as TypeInitializationException and
        /// leaves the type unusable for the rest of the AppDomain.
        /// </summary>
        static AsposeLicensing()
        {
            ApplyAsposeLicense();
        }

        protected static void ApplyAsposeLicense()
        {
            try
            {
                SetAsposeWordsLicense();
            }
            catch (Exception e)
            {
                // Reporting comes before the rethrow decision, so a failure is recorded even when
                // it is then swallowed.
                ExceptionReporting.Report(e);
                if (ExceptionReporting.ThrowOnLicenseFailure(AsposeComponent.Words))
                {
                    // A bare throw keeps the original stack trace, and Slides, Cells and PDF are
                    // then left unlicensed.
                    throw;
                }
            }

            try
            {
                SetAsposeSlidesLicense();
            }
            catch (Exception e)
            {
                ExceptionReporting.Report(e);
                if (ExceptionReporting.ThrowOnLicenseFailure(AsposeComponent.Slides))
                {
                    throw;
                }
            }
            try
            {
                SetAsposeCellsLicense();
            }
            catch (Exception e)
            {
                ExceptionReporting.Report(e);
                if (ExceptionReporting.ThrowOnLicenseFailure(AsposeComponent.Cells))
                {
                    throw;
                }
            }
            try
            {
                SetAsposePDFLicense();
            }
            catch (Exception e)
            {
                ExceptionReporting.Report(e);
                if (ExceptionReporting.ThrowOnLicenseFailure(AsposeComponent.Pdf))
                {
                    throw;
                }
            }

        }

        private static void SetAsposePDFLicense()
        {
            // All four components load the same license file name.
            Aspose.Pdf.License l = new Aspose.Pdf.License();
            l.SetLicense("Aspose.Total.lic");
        }

        private static void SetAsposeCellsLicense()
        {
            Aspose.Cells.License l = new Aspose.Cells.License();
            l.SetLicense("Aspose.Total.lic");
        }

        private static void SetAsposeSlidesLicense()
        {
            Aspose.Slides.License l = new Aspose.Slides.License();
            l.SetLicense("Aspose.Total.lic");
        }

        private static void SetAsposeWordsLicense()
        {
            Aspose.Words.License l = new Aspose.Words.License();
            l.SetLicense("Aspose.Total.lic");
        }
    }
}
