using System;
using System.Collections.Generic;
using System.Linq;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages
{
  /// <summary>
  /// The base class for all response messages
  /// </summary>
  public class ResponseMessage
  {
    /// <summary>
    /// A static cache of Id -> Response Message type pairs
    /// </summary>
    private static readonly Dictionary<MessageId, Type> _responseMessageTypeAttributeCache;

    private byte[] _data;

    /// <summary>
    /// The cache starts empty and fills lazily in Create; the Dictionary has no locking, so
    /// concurrent first lookups may race.
    /// </summary>
    static ResponseMessage()
    {
      _responseMessageTypeAttributeCache = new Dictionary<MessageId, Type>();
    }

    protected ResponseMessage()
    {
    }
    
    /// <summary>
    /// Creates a Response Message from a supplied MessageId and byte array
    /// </summary>
    /// <param name="messageId">The supplied MessageId (The type of the message to create)</param>
    /// <param name="messageData">The supplied data that was sent with the response message</param>
    public static ResponseMessage Create(MessageId messageId, byte[] messageData)
    {
        Type responseMessageType;

        // Only ids with the attribute are cached, so an id without one repeats the attribute
        // lookup on every call.
        if (!_responseMessageTypeAttributeCache.TryGetValue(messageId, out responseMessageType))
        {
            var responseMessageTypeAttribute = messageId.GetAttributeOfType<RelatedResponseMessageTypeAttribute>();

            if (responseMessageTypeAttribute != null)
            {
                responseMessageType = responseMessageTypeAttribute.Type;

                _responseMessageTypeAttributeCache[messageId] = responseMessageType;
            }
            else
            {
                // Ids without a related type yield a plain ResponseMessage whose Id and Data stay
                // unset, so callers see null Data.
                return new ResponseMessage();
            }
        }

        // The related type must derive from ResponseMessage and have a parameterless constructor,
        // or creation or the cast fails.
        var responseMessage = (ResponseMessage)Activator.CreateInstance(responseMessageType);

        // Id is set before Data because assigning Data runs ExtractValues, which subclasses may
        // use to read Id.
        responseMessage.Id = messageId;
        responseMessage.Data = messageData;

        return responseMessage;
    }

    /// <summary>
    /// The MessageId supplied with the response message
    /// </summary>
    public MessageId Id
    {
        get;
        private set;
    }

    /// <summary>
    /// The actual data supplied with the response message
    /// </summary>
    public Byte[] Data
    {
        get { return _data; }
        private set
        {
            // ExtractValues runs on every Data assignment, so the stored array must already be in
            // place when overrides read it.
            _data = value;
            ExtractValues();
        }
    }

    /// <summary>
    /// Override to extract data from the base Data property
    /// </summary>
    protected virtual void ExtractValues()
    {
        
    }
  }
}
