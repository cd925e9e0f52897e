/*
 * Turns a JSON error body into readable text for display. GetErrorDetails deserializes the JSON
 * with Newtonsoft.Json into an ErrorResponse. It then reads either the message and error fields or
 * the code field with its nested errors list. Each of those values goes through GetErrosDesc,
 * which maps known HMRC codes to sentences and returns any other string as it is. Parts are joined
 * with Environment.NewLine for a Windows app, or with "</br>" otherwise.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace EvteLin
{
   /// <summary>
   /// Shape of the error JSON: a code-based body can carry further ErrorResponse objects in errors,
   /// while the message and error fields carry a single error.
   /// </summary>
   public class ErrorResponse
   {
      String _statusCode;
      String _code;
      String _message;
      String _error;
      String _error_description;
      List<ErrorResponse> _errors;

      public String statusCode { get => _statusCode; set => _statusCode = value; }
      public String code { get => _code; set => _code = value; }
      public String message { get => _message; set => _message = value; }
      public String error { get => _error; set => _error = value; }
      public String error_description { get => _error_description; set => _error_description = value; }
      public List<ErrorResponse> errors { get => _errors; set => _errors = value; }
      /// <summary>
      /// Fields absent from the JSON keep these defaults, so the "" comparisons and errors.Count
      /// below work on bodies that send only some of the fields.
      /// </summary>
      public ErrorResponse()
      {
         statusCode = "";
         code = "";
         message = "";
         error = "";
         error_description = "";
         errors = new List<ErrorResponse>();
      }

      /// <summary>
      /// IsWinApp only picks the line separator; the text of each part comes from GetErrosDesc.
      /// </summary>
      public static String GetErrorDetails(String ErrorsJSON, Boolean IsWinApp)
      {
         String DisplayMessages = "";
         ErrorResponse ER = (ErrorResponse)Newtonsoft.Json.JsonConvert.DeserializeObject(ErrorsJSON, typeof(ErrorResponse));
         /* Check for single error */
         if (ER.code.ToString() == "")
         {
            // With no code, message and error are both used when present. The separator is added
            // only before error, so a body holding just {"error":"x"} with IsWinApp false yields
            // "</br>x".
            if (ER.message != "")
               DisplayMessages += GetErrosDesc(ER.message);
            if (ER.error != "")
            {
               if (IsWinApp)
                  DisplayMessages += Environment.NewLine;
               else
                  DisplayMessages += "</br>";
               DisplayMessages += GetErrosDesc(ER.error);
            }
         }
         else
         {
            // This branch assigns rather than appends, so message, error and error_description are
            // not shown here. For example,
            // {"code":"BUSINESS_ERROR","errors":[{"code":"DUPLICATE_SUBMISSION"}]} gives "Business
            // validation error." followed by the separator and the duplicate-submission sentence.
            DisplayMessages = GetErrosDesc(ER.code);
            if (ER.errors.Count > 0)
            {
               // Only the code of each nested error is read, one level deep; lists inside nested
               // errors are not walked.
               foreach (ErrorResponse ErrRsp in ER.errors)
               {
                  if (IsWinApp)
                     DisplayMessages += Environment.NewLine;
                  else
                     DisplayMessages += "</br>";
                  DisplayMessages += GetErrosDesc(ErrRsp.code);
               }
            }
         }
         return DisplayMessages;
      }

      /// <summary>
      /// Matching is exact and case-sensitive. A null ErrCode matches no case and falls to default,
      /// so null is returned.
      /// </summary>
      public static String GetErrosDesc(String ErrCode)
      {
         String DisplayMessages = "";
         switch (ErrCode)
         {
            //Validation - Technical Error
            case "VRN_INVALID":
               DisplayMessages = "HMRC has indicated that the VAT Registration Number(VRN) provided is invalid.";
               break;
            case "INVALID_DATE_FROM":
               DisplayMessages = "HMRC has indicated that the start date of this obligation period is incorrect.";
               break;
            case "DATE_FROM_INVALID":
               DisplayMessages = "HMRC has indicated that the start date of this Payments/Liabilities period is incorrect.";
               break;
            case "INVALID_DATE_TO":
               DisplayMessages = "HMRC has indicated that the end date of this obligation period is incorrect.";
               break;
            case "DATE_TO_INVALID":
               DisplayMessages = "HMRC has indicated that the end date of this Payments/Liabilities period is incorrect.";
               break;
            case "INVALID_DATE_RANGE":
               DisplayMessages = "HMRC has indicated that the date range selected is invalid for retrieving obligation";
               break;
            case "DATE_RANGE_INVALID":
               DisplayMessages = "HMRC has indicated that the date range selected is invalid.";
               break;
            case "INVALID_STATUS":
               DisplayMessages = "HMRC has indicated that the status is invalid.";
               break;
            case "NOT_FOUND":
               DisplayMessages = "HMRC has indicated that no associated data is found.";
               break;
            case "CLIENT_OR_AGENT_NOT_AUTHORISED":
               DisplayMessages = "HMRC has indicated that the client and/or agent is not authorised.";
               break;
            case "INVALID_REQUEST":
               DisplayMessages = "HMRC has indicated that this is not a valid request.";
               break;
            case "PERIOD_KEY_INVALID":
               DisplayMessages = "HMRC has indicated that period key is not valid.";
               break;
            //Validation - Business Error
            case "VAT_TOTAL_VALUE":
               DisplayMessages = "HMRC has indicated that Total VAT due should be equal to the sum " +
                  "of VAT due on sales and VAT due on acquisitions.";
               break;
            case "VAT_NET_VALUE":
               DisplayMessages = "HMRC has indicated that Net VAT Due should be the difference between " +
                  "the largest and the smallest values among Total VAT due and VAT reclaimed on purchases.";
               break;
            case "INVALID_NUMERIC_VALUE":
               DisplayMessages = "HMRC has indicated that a numeric field must be provided.";
               break;
            case "INVALID_MONETARY_AMOUNT":
               DisplayMessages = "HMRC has indicated that amounts should be a non-negative number less than " +
                  "9999999999999.99 with up to 2 decimal places and the value must be between -9999999999999 " +
                  "and 9999999999999.";
               break;
            case "NOT_FINALISED":
               DisplayMessages = "HMRC has indicated that you have not declared VAT return as final.";
               break;
            case "DUPLICATE_SUBMISSION":
               DisplayMessages = "HMRC has indicated that you have already submitted a VAT return for the given period.";
               break;
            case "TAX_PERIOD_NOT_ENDED":
               DisplayMessages = "HMRC has indicated that return has been submitted too early.";
               break;
            case "DATE_RANGE_TOO_LARGE":
               DisplayMessages = "HMRC has indicated that the date of the requested return cannot be more than four " +
                  "years from the current date.";
               break;
            case "BUSINESS_ERROR":
               DisplayMessages = "Business validation error.";
               break;
            // Unknown codes and free text such as a message sentence pass through unchanged, which
            // is why GetErrorDetails can send message and error fields through here too.
            default:
               DisplayMessages = ErrCode;
               break;
         }
         return DisplayMessages;
      }
   }
}
