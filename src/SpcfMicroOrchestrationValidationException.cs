using System;
using System.Runtime.Serialization;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    /// <summary>
    /// Thrown by SpcfMicroOrchestration when an orchestration validation occurs
    /// </summary>
    [System.Serializable]
    public class SpcfMicroOrchestrationValidationException : SpcfMicroOrchestrationModuleException
    {
        /// <summary>
        /// Restores what the base class serialized and the status fields below.
        /// </summary>
        public SpcfMicroOrchestrationValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            mSpcfStatusMessage = info.GetString("SpcfStatusMessage");
            mSpcfStatusCode = (SpcfMicroOrchestrationStatusCodeEnum)info.GetValue("SpcfStatusCode", typeof(SpcfMicroOrchestrationStatusCodeEnum));
            mSpcfStatusAtomNumber = info.GetInt32("SpcfStatusAtomNumber");
            mSpcfStatusPhase = (SpcfMicroOrchestrationPhaseEnum)info.GetValue("SpcfStatusPhase", typeof(SpcfMicroOrchestrationPhaseEnum));
            mSpcfStatusAtomName = info.GetString("SpcfStatusAtomName");
            mSpcfStatusMicroOrchestrationName = info.GetString("SpcfStatusMicroOrchestrationName");

        }

        /// <summary>
        /// Writes the status fields below next to what the base class serializes.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            
            base.GetObjectData(info, context);
            info.AddValue("SpcfStatusMessage", mSpcfStatusMessage);
            info.AddValue("SpcfStatusCode", mSpcfStatusCode);
            info.AddValue("SpcfStatusAtomNumber", mSpcfStatusAtomNumber);
            info.AddValue("SpcfStatusPhase", mSpcfStatusPhase);
            info.AddValue("SpcfStatusAtomName", mSpcfStatusAtomName);
            info.AddValue("SpcfStatusMicroOrchestrationName", mSpcfStatusMicroOrchestrationName);
            
        }
        private const long serialVersionUID = -581410797818863819L;

        /// <summary>
        /// The message given to a constructor with status information; empty otherwise.
        /// </summary>
        private string mSpcfStatusMessage = "";

        private string mSpcfStatusAtomName = "";

        private string mSpcfStatusMicroOrchestrationName = "";

        private SpcfMicroOrchestrationStatusCodeEnum mSpcfStatusCode;

        private int mSpcfStatusAtomNumber;

        private SpcfMicroOrchestrationPhaseEnum mSpcfStatusPhase;

        /// <summary>
        /// Constructs a message-only exception
        /// </summary>
        /// <param name="message">short description of the error</param>
        public SpcfMicroOrchestrationValidationException(string message)
            : base("Micro-Orchestration Validation Phase failed: '" + message + "'.")
        {
        }

        /// <summary>
        /// Constructs a message-only exception
        /// </summary>
        /// <param name="message">short description of the error</param>
        /// <param name="e">the inner exception that resulted in this one</param>
        public SpcfMicroOrchestrationValidationException(string message, Exception e)
            : base(message, e)
        {
        }


        /// <summary>
        /// Constructs an exception with status information
        /// </summary>
        /// <param name="message">short description of the error</param>
        /// <param name="e">the inner exception that resulted in this one</param>
        /// <param name="statusCode">MO Phase specific status code provided by MO Element Implementor</param>
        /// <param name="atomNumber">internal (SPCF) sequence number of the atom resulting in an error</param>
        /// <param name="atomName">name of atom resulting in an error</param>
        /// <param name="phase">the phase of the MO execution when the exception was generated</param>
        /// <param name="microOrchestrationName">the MO being executed when the exception was generated</param>
        public SpcfMicroOrchestrationValidationException(string message, Exception e, SpcfMicroOrchestrationStatusCodeEnum statusCode, int atomNumber, string atomName, SpcfMicroOrchestrationPhaseEnum phase, string microOrchestrationName)
            : base(message, e)
        {
            // Each status field is stored as given, with no null check; a null atomName or
            // microOrchestrationName replaces the empty-string default.
            mSpcfStatusMessage = message;
            mSpcfStatusCode = statusCode;
            mSpcfStatusAtomNumber = atomNumber;
            mSpcfStatusPhase = phase;
            mSpcfStatusAtomName = atomName;
            mSpcfStatusMicroOrchestrationName = microOrchestrationName;
        }

        /// <summary>
        /// Constructs an exception with status information
        /// </summary>
        /// <param name="message">short description of the error</param>
        /// <param name="statusCode">MO Phase specific status code provided by MO Element Implementor</param>
        /// <param name="atomNumber">internal (SPCF) sequence number of the atom resulting in an error</param>
        /// <param name="atomName">name of atom resulting in an error</param>
        /// <param name="phase">the phase of the MO execution when the exception was generated</param>
        /// <param name="microOrchestrationName">the MO being executed when the exception was generated</param>
        public SpcfMicroOrchestrationValidationException(string message, SpcfMicroOrchestrationStatusCodeEnum statusCode, int atomNumber, string atomName, SpcfMicroOrchestrationPhaseEnum phase, string microOrchestrationName)
            : base(message)
        {
            mSpcfStatusMessage = message;
            mSpcfStatusCode = statusCode;
            mSpcfStatusAtomNumber = atomNumber;
            mSpcfStatusPhase = phase;
            mSpcfStatusAtomName = atomName;
            mSpcfStatusMicroOrchestrationName = microOrchestrationName;
        }


        /// <summary>
        /// Constructs an exception wrapping an inner exception
        /// </summary>
        /// <param name="e">the inner exception that resulted in this one</param>
        public SpcfMicroOrchestrationValidationException(System.Exception e)
            : base(e)
        {
        }

        /// <summary>
        /// Always reports MicroOrchestrationValidationFailure, whichever constructor was used.
        /// </summary>
        public override SpcfMicroOrchestrationErrorEnum SpcfMicroOrchestrationError
        {
            get
            {
                return SpcfMicroOrchestrationErrorEnum.MicroOrchestrationValidationFailure;
            }

        }


        public virtual string SpcfStatusAtomName
        {
            get
            {
                return mSpcfStatusAtomName;
            }

        }

        public virtual int SpcfStatusAtomNumber
        {
            get
            {
                return mSpcfStatusAtomNumber;
            }

        }

        public virtual SpcfMicroOrchestrationStatusCodeEnum SpcfStatusCode
        {
            get
            {
                return mSpcfStatusCode;
            }

        }

        public virtual string SpcfStatusMessage
        {
            get
            {
                return mSpcfStatusMessage;
            }

        }

        public virtual string SpcfStatusMicroOrchestrationName
        {
            get
            {
                return mSpcfStatusMicroOrchestrationName;
            }

        }

        public virtual SpcfMicroOrchestrationPhaseEnum SpcfStatusPhase
        {
            get
            {
                return mSpcfStatusPhase;
            }

        }
    }

}
