using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
    /// <summary>
    /// The interface that defines the status of a service request.
    /// </summary>
    public interface ISpcfStatus
    {
        /// <summary>
        /// Store of information - store independent messaging
        /// </summary>
        /// <param name="name"></param>
        /// <param name="contents"></param>
        void AddEntry( System.String name, System.Object contents );

        /// <summary>
        /// other half of the Spcf status contract
        /// </summary>
        void DumpEntries();

        /// <summary>
        /// Gets a previously stored entry.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        System.Object GetEntry( System.String name );
        //
        //   Caller side - read only methods
        //-----------------------------
        /// <summary>
        /// Status Code / Message - On caller side - language independent
        /// Descriptive status string or english language status object?
        /// </summary>
        int StatusResourceId { set; }
        /// <summary>
        /// The engine reads this value to decide the outcome; set it so the result stays consistent
        /// with ContainedException.
        /// </summary>
        SpcfMicroOrchestrationStatusCodeEnum StatusCode { get; set; }
        System.String StatusMessage { get; set; }
        SpcfStateEnum StatusState { get; set; }
        /// <summary>
        /// Together with StartTime and EndTime, the elapsed time of the run.
        /// </summary>
        long RunTime { get; }

        /// <summary>
        /// Gets the validation errors
        /// </summary>
        /// <returns>SpcfList&lt;SpcfValidationErrorDetail&gt;</returns>
        SpcfList<SpcfValidationErrorDetail> ValidationErrorDetailList { get; }

        /// <summary>
        /// Sets the validation errors
        /// </summary>
        /// <param name="errorDetailList">SpcfList&lt;SpcfValidationErrorDetail&gt;</param>
        SpcfList<SpcfValidationErrorDetail> SetValidationErrorDetailList( SpcfList<SpcfValidationErrorDetail> errorDetailList );

        /// <summary>
        /// Gets the contained exception
        /// </summary>
        /// <returns></returns>
        Exception ContainedException { get; set; }

        System.String ToString();

        long StartTime { get; }

        long EndTime { get; }

        /// <summary>
        /// CurrentAtom and CurrentPhase, with this count, show how far the run got when it stopped.
        /// </summary>
        int NumberOfAtoms { get; }

        int CurrentAtom { get; }

        SpcfMicroOrchestrationPhaseEnum CurrentPhase { get; }

        /// <summary>
        /// Returns a separate object, so later changes to this status do not show in the copy.
        /// </summary>
        SpcfStatus CopySpcfStatus();

        /// <summary>
        /// Adds another status's messages to this one, for example those of a nested run.
        /// </summary>
        void AppendStatusMessage( ISpcfStatus statusObject );
    }
}
